/*
 * Runs a pickup item whose parent object carries its position. While shown it blinks a sibling
 * alert sprite, and on each re-enable it returns to its spawn point. GetItem moves the parent
 * under the bird's parent and tweens it onto the bird; Touch hides the item once and puts the
 * parent back under its original grandparent.
 */
using UnityEngine;
using System.Collections;

public class FieldItem : MonoBehaviour 
{
	private UISprite 							itemSprite						= null;
	private UISprite 							alertSprite						= null;

	private Vector3								spawnPos;
	
	private bool								isCheckStart					= false;
	
	private Transform							grandfather						= null;
	
	private bool								isMoveParent					= false;
	
	private void Awake()
	{
		itemSprite 				= transform.GetComponent<UISprite>();

		if(false == GameManager.isMapEditor)
		{
			alertSprite 			= transform.parent.FindChild ("Sprite (alert)").GetComponent<UISprite>();
		}
	}
	
	private void Start()
	{
		// OnEnable runs before Start on the first activation, so spawnPos is applied only from the
		// second enable on.
		isCheckStart 					= true;
		spawnPos 						= transform.parent.localPosition;
		
		grandfather 					= transform.parent.parent;
		
		isMoveParent 					= false;
	}
	
	private void Update()
	{

	}
	
	private void OnEnable()
	{
		// In multiplayer the item and its alert stay hidden, and no blinking starts.
		if(GameManager.isMultiPlay == true)
		{
			itemSprite.enabled 				= false;
			alertSprite.enabled 			= false;

			return;
		}
		
		if(true == isMoveParent)
		{
			isMoveParent 					= false;
			transform.parent.parent 		= grandfather;
		}
		
		if(true == isCheckStart)
		{
			transform.parent.localPosition 	= spawnPos;
		}
		
		itemSprite.enabled 				= true;

		if(false == GameManager.isMapEditor)
		{
			InvokeRepeating("ShowAlert", 0.0f, 0.75f);
		}
	}
	
	private void OnDisable()
	{
		if(IsInvoking("ShowAlert") == true)
		{
			CancelInvoke("ShowAlert");
		}
	}
	
	public bool Touch()
	{
		// Returns true only for the first touch while the item is visible.
		if(itemSprite.enabled == true) 
		{
			itemSprite.enabled	 			= false;
			alertSprite.enabled				= false;
	
			if(isMoveParent)
			{
				isMoveParent 				= false;
				transform.parent.parent 	= grandfather;
			}
			
			CancelInvoke("ShowAlert");
			
			return true;
		}
		
		return false;
	}
	
	private void ShowAlert()
	{
		if(alertSprite.enabled == true)
		{
			alertSprite.enabled 			= false;
		}
		else
		{
			alertSprite.enabled				= true;
		}
	}

	public void GetItem()
	{
		Vector3				birdPosition 	= GameManager.gameProcessor.birdManager.transform.localPosition;
		
		isMoveParent 						= true;
		// Reparenting puts the item in the bird's coordinate space, so the local-position tween
		// ends on the bird after 0.25 seconds. isMoveParent tells Touch and OnEnable to undo the
		// move.
		transform.parent.parent 			= GameManager.gameProcessor.birdManager.transform.parent;
		
		Hashtable 			hash 			= new Hashtable ();
		hash.Add("islocal", true);
		hash.Add("easeType", iTween.EaseType.linear);
		hash.Add("x", birdPosition.x);
		hash.Add("y", birdPosition.y);
		hash.Add("time", 0.25);
		
		iTween.MoveTo(transform.parent.gameObject, hash);
	}
}
