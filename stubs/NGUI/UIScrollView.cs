// Stand-in for the UI toolkit's UIScrollView: ResetPosition scrolls its panel back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour {
	// A drag moves the panel by d and its clip offset by -d; this undoes all of it.
	public void ResetPosition() {
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 offset = panel.clipOffset;
		transform.localPosition = transform.localPosition + new Vector3(offset.x, offset.y, 0f);
		panel.clipOffset = Vector2.zero;
	}
}
