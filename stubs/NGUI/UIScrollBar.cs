// Stand-in for the UI toolkit's UIScrollBar: a progress bar; nothing is drawn, so ForceUpdate has nothing to do.
using UnityEngine;

public class UIScrollBar : UIProgressBar {
	public void ForceUpdate() {
	}
}
