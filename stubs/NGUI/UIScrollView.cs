// Stand-in for the UI toolkit's UIScrollView: a mouse drag that begins on one of its blocks (tag "Background"), and not
// on a palette button (tag "Object") or a map object (tag "Background_Object"), moves the panel along x; on release the
// UICenterOnChild below centres the nearest block. While the scene's checkbox (dragLock) is on, the panel holds still.
// ResetPosition scrolls the panel back to the start.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	public UIToggle dragLock;	// the scene's wiring

	bool dragging;
	Vector3 last;

	void Update() {
		Vector3 mouse = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			// a screen point is the same world point; the ray comes from before the UI
			RaycastHit[] hits = Physics.RaycastAll(new Ray(new Vector3(mouse.x, mouse.y, -10f), Vector3.forward), 20f);
			dragging = (dragLock == null || !dragLock.value) && Array.Exists(hits, h => h.collider.tag == "Background")
				&& !Array.Exists(hits, h => h.collider.tag == "Object" || h.collider.tag == "Background_Object");
		} else if (dragging && Input.GetMouseButton(0)) {
			Transform space = transform.parent;
			MoveRelative(new Vector3(space.InverseTransformPoint(mouse).x - space.InverseTransformPoint(last).x, 0f, 0f));
		} else if (dragging) {
			dragging = false;
			foreach (UICenterOnChild center in GetComponentsInChildren<UICenterOnChild>()) center.Recenter();
		}
		last = mouse;
	}

	// Moves the panel by relative and its clip offset back by as much, so the clipped area stays where it is.
	public void MoveRelative(Vector3 relative) {
		UIPanel panel = GetComponent<UIPanel>();
		transform.localPosition = transform.localPosition + relative;
		panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
	}

	// A drag moves the panel by d and its clip offset by -d; this undoes all of it.
	public void ResetPosition() {
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 offset = panel.clipOffset;
		transform.localPosition = transform.localPosition + new Vector3(offset.x, offset.y, 0f);
		panel.clipOffset = Vector2.zero;
	}
}
