// Stand-in for the UI toolkit's UIProgressBar (slider): keeps its value from 0 to 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	// The bar whose change is being handled (set by whoever reports the change).
	public static UIProgressBar current;

	float mValue;

	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
