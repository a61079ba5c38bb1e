// Stand-in for the UI toolkit's UILabel: keeps the text set on it.
using UnityEngine;

public class UILabel : UIWidget {
	public string text = "";
}
