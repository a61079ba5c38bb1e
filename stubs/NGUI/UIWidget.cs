// Stand-in for the UI toolkit's UIWidget: the base of the drawn widgets, keeps its colour, size and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	// Alpha is the colour's alpha.
	public float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// The widget of the parent object (the container the callers scale).
	public UIWidget parent {
		get { return transform.parent == null ? null : transform.parent.GetComponent<UIWidget>(); }
	}

	// Nothing is drawn here, so the size stays as set.
	public virtual void MakePixelPerfect() {
	}
}
