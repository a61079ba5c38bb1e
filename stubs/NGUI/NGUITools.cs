// Stand-in for the UI toolkit's NGUITools: adds children under a parent and removes objects.
using UnityEngine;

public static class NGUITools {
	// A copy of the prefab (or a blank object) under the parent, at the parent's origin and layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Hidden and taken out of its parent at once (so a grid no longer counts it), destroyed at the end of the frame.
	public static void Destroy(Object obj) {
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) {
			go.SetActive(false);
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj) {
		if (obj == null) return;
		Object.DestroyImmediate(obj);
	}
}
