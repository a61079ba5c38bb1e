// Stand-in for the UI toolkit's UIGrid: Reposition orders the active children and places them a cell apart.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement {
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Order of the children; by name when not set.
	public Comparison<Transform> onCustomSort;

	public void Reposition() {
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}

		if (onCustomSort != null) list.Sort(onCustomSort);
		else list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		for (int i = 0; i < list.Count; i++) {
			Transform t = list[i];
			float z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal) t.localPosition = new Vector3(cellWidth * i, 0f, z);
			else t.localPosition = new Vector3(0f, -cellHeight * i, z);
		}
	}
}
