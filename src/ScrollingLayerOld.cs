/*
 * Scrolls the renderer's main texture sideways while the game state is Start or Play. The speed
 * per second is startingSpeed times the multiplier set through UpdateSpeedMultiplier.
 */
using UnityEngine;

public class ScrollingLayerOld : MonoBehaviour
{
	private Renderer mainRenderer;
	public float startingSpeed;

	private float speedMultiplier;
	private Vector2 offset;
	
	void Start () {
		speedMultiplier = 1f;
		// Start overwrites any value set in the inspector with 0.485.
		startingSpeed = 0.485f;
		mainRenderer = renderer;
	}
	
	void Update () {
		switch(GameManager.gamePlayState) {
		case GamePlayState.Start :
		case GamePlayState.Play :
			offset = mainRenderer.material.mainTextureOffset;
			offset.x += startingSpeed * speedMultiplier * Time.deltaTime;
			// Wraps the offset back down: 1.02 becomes 0.02, which keeps the offset from growing
			// without bound.
			if(offset.x > 1f) {
				offset.x--;
			}
			
			mainRenderer.material.mainTextureOffset = offset;
			break;	
		}
	}
	
	public void UpdateSpeedMultiplier(float n)
	{
		speedMultiplier = n;
	}
}
