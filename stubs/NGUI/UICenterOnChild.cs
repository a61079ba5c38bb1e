// Stand-in for the UI toolkit's UICenterOnChild: centeredObject is the active child nearest the panel's centre, and
// Recenter moves the scroll view along x so that this child stands at the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour {
	public GameObject centeredObject {
		get {
			UIPanel panel = FindPanel();
			Vector3 center = panel != null ? panel.ClipCenter() : transform.position;
			GameObject best = null;
			float bestDist = float.MaxValue;
			for (int i = 0; i < transform.childCount; i++) {
				Transform t = transform.GetChild(i);
				if (!t.gameObject.activeSelf) continue;
				Vector3 d = t.position - center;
				float dist = d.x * d.x + d.y * d.y;
				if (dist < bestDist) {
					bestDist = dist;
					best = t.gameObject;
				}
			}
			return best;
		}
	}

	// Moves the scroll view above along x, so that the centred child stands at the panel's centre.
	public void Recenter() {
		UIPanel panel = FindPanel();
		GameObject target = centeredObject;
		if (panel == null || target == null) return;
		Transform space = panel.transform.parent;
		float d = space.InverseTransformPoint(panel.ClipCenter()).x - space.InverseTransformPoint(target.transform.position).x;
		panel.GetComponent<UIScrollView>().MoveRelative(new Vector3(d, 0f, 0f));
	}

	// The nearest panel above this object (looked up without making one).
	UIPanel FindPanel() {
		for (Transform t = transform.parent; t != null; t = t.parent) {
			UIPanel[] panels = t.GetComponents<UIPanel>();
			if (panels.Length > 0) return panels[0];
		}
		return null;
	}
}
