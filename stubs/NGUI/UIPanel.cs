// Stand-in for the UI toolkit's UIPanel: keeps its clipping region (centre x, y and size z, w).
using UnityEngine;

public class UIPanel : MonoBehaviour {
	// Until set, the whole screen around the panel's origin.
	public Vector4 baseClipRegion = new Vector4(0f, 0f, Screen.width, Screen.height);
	public Vector2 clipOffset = Vector2.zero;

	public void SetRect(float x, float y, float width, float height) {
		baseClipRegion = new Vector4(x, y, width, height);
	}

	// Centre of the clipped area in world space.
	public Vector3 ClipCenter() {
		return transform.TransformPoint(new Vector3(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, 0f));
	}

	// Nothing is drawn here, so there is nothing to rebuild.
	public void Refresh() {
	}
}
