using UnityEngine;

public class ScrollingLayer : MonoBehaviour
{
	private UITexture uiTexture;
	private Rect rect = new Rect(0f, 0f, 1f, 1f);
	
	private float xSpeed;
	private float x;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		uiTexture = GetComponent<UITexture>();
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		switch(GameManager.gamePlayState)
		{
		case GamePlayState.Loading:
		case GamePlayState.Opening1:
		case GamePlayState.Opening2:
		case GamePlayState.Play:
			// The offset moves by LAYER_SPEED per second, scaled by frame time. xSpeed gives only
			// the sign.
			x = uiTexture.uvRect.x + GameManager.LAYER_SPEED * Time.smoothDeltaTime * xSpeed;
			
			if(GameManager.birdDirection == BirdDirection.Right)
			{
				// Moving right makes x fall, so the wrap keeps it within (0, 1]. For example,
				// -0.02 becomes 0.98.
				if(x <= 0f) x ++;
			}
			else
			{
				if(x >= 1f) x --;
			}
			
			rect.x = x;
			uiTexture.uvRect = rect;
			break;
		}
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		SetActiveUpDown(true);
		
		if(GameManager.birdDirection == BirdDirection.Right)
		{
			x = 1f;
		}
		else
		{
			x = 0f;
		}
		
		// The sign is -1 for right and +1 for left.
		xSpeed = GameManager.birdDirection == BirdDirection.Right ? -1 : 1;
		rect.x = x;
		uiTexture.uvRect = rect;
	}
	
	/// <summary>
	/// Sets the active up down.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetActiveUpDown(bool flag)
	{
		uiTexture.enabled = flag;
	}
}
