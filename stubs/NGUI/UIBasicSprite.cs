// Stand-in for the UI toolkit's UIBasicSprite: the sprite base with its flip and fill amount.
using UnityEngine;

public class UIBasicSprite : UIWidget {
	public enum Flip {
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	public Flip flip = Flip.Nothing;

	float mFillAmount = 1f;

	// 0 (empty) to 1 (full).
	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
