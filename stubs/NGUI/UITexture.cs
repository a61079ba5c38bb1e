// Stand-in for the UI toolkit's UITexture: keeps its texture, material and uv rectangle.
using UnityEngine;

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	Material mMaterial;

	// Made on first use, as the scene gives each texture widget a material.
	public Material material {
		get {
			if (mMaterial == null) mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			return mMaterial;
		}
		set { mMaterial = value; }
	}
}
