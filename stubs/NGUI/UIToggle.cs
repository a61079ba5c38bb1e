// Stand-in for the UI toolkit's UIToggle (checkbox): keeps its checked state.
using UnityEngine;

public class UIToggle : MonoBehaviour {
	public bool value;
}
