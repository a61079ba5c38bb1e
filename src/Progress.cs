/*
 * Drives a looping busy indicator: StartMotion schedules ProgressMotion every 0.1 s, which shows
 * the sprite, sets isProgress and increments count; StopMotion cancels it, hides the sprite and
 * resets both.
 */
using UnityEngine;

public class Progress : MonoBehaviour
{
	UISprite progressSprite;
	int index = 0;

	public bool isProgress = false;
	public int count = 0;

	// Use this for initialization
	void Awake ()
	{
		progressSprite = transform.FindChild ("Sprite").GetComponent<UISprite> ();
		progressSprite.enabled = false;
	}

	public void StartMotion()
	{
		count = 0;
		InvokeRepeating ("ProgressMotion", 0.1f, 0.1f);
	}

	public void StopMotion()
	{
		count = 0;

		if ( IsInvoking("ProgressMotion") ) CancelInvoke("ProgressMotion");
		progressSprite.enabled = false;
		isProgress = false;
	}

	void ProgressMotion()
	{
		progressSprite.enabled = true;
		isProgress = true;
		
		// Frame suffix steps up to 11, then wraps to 0, cycling through twelve names.
		if (index >= 11) {
			index = 0;		
		}
		else {
			index++;								
		}
		
		progressSprite.spriteName = "popup_progress_" + index;

		count++;
	}
	
}
