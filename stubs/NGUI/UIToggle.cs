// Stand-in for the UI toolkit's UIToggle (checkbox): keeps its checked state, which a click turns over.
using UnityEngine;

public class UIToggle : MonoBehaviour {
	public bool value;

	void OnClick() { value = !value; }
}
