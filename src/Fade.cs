/*
 * Animates a UISprite's alpha each frame after Init. Fade in rises to the limit, fade out falls to
 * it, and fade in-out rises to the limit and then falls back to the starting alpha. These three
 * modes stop and hide the sprite when done.
 */
using UnityEngine;

public class Fade : MonoBehaviour 
{
	public enum FadeValue
	{
		FadeIn,
		FadeOut,
		FadeInOut,
		FadeOutIn,
	}

	private UISprite 					sprite;
	
	private bool						isLive 						= false;
	private FadeValue					fadeValue;
	private float						limit;
	private bool						isFlag 						= true;
	private float						startValue;
	
	private float						speed;
	private void Awake()
	{
		sprite 							= GetComponent<UISprite>();
		isLive 							= false;
	}
	
	private void Start()
	{

	}
	
	private void Update()
	{
	
		if(isLive == true)
		{
			
			if(fadeValue == FadeValue.FadeIn)
			{
				// Alpha changes by speed per second, so a larger value fades faster.
				sprite.alpha 			+= Time.deltaTime * speed;
	
				if(sprite.alpha >= limit)
				{
					sprite.alpha 		= limit;
					isLive	 			= false;
					sprite.enabled 		= false;
				}
			}
			else if(fadeValue == FadeValue.FadeOut)
			{
				sprite.alpha 			-= Time.deltaTime * speed;
				
				if(sprite.alpha <= limit)
				{
					sprite.alpha 		= limit;
					isLive	 			= false;
					sprite.enabled 		= false;
				}
			}
			else if(fadeValue == FadeValue.FadeInOut)
			{
				// isFlag marks the falling half of an in-out fade.
				if(false == isFlag)
				{
					sprite.alpha 		+= Time.deltaTime * speed;
					
					if(sprite.alpha >= limit)
					{
						sprite.alpha 	= limit;
						isFlag 			= true;
					}
				}
				else
				{
					sprite.alpha 		-= Time.deltaTime * speed;
					
					if(sprite.alpha <= startValue)
					{
						sprite.alpha 	= startValue;
						isLive			= false;
						sprite.enabled  = false;
					}
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Needs the sprite fetched in Awake. Setting isFlag to false starts FadeInOut in its rising
	/// phase: Init(FadeInOut, c, 0, 1, 2) rises to 1 in 0.5 seconds and returns to 0 in another
	/// 0.5.
	/// </summary>
	public void Init(FadeValue fValue, Color setColor, float setAlpha, float limitAlpha, float setSpeed = 1.0f)
	{
		speed = setSpeed;
		fadeValue 						= fValue;
		isLive 							= true;
		sprite.color 					= setColor;
		sprite.alpha 					= setAlpha;
		limit 							= limitAlpha;
		sprite.enabled					= true;
		isFlag 							= false;
		startValue						= setAlpha;
	}
}
