/*
 * On Start, scales the "Other" group and the scroll view's grid by Screen.height over
 * GameManager.SET_HEIGHT, and scales the scroll view's clip rectangle by GameManager.gameScale, so
 * the two use separate factors.
 */
using UnityEngine;

public class MapEditorScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float scaleHeight = Screen.height / GameManager.SET_HEIGHT;	

		//UIPanel右側
		GameObject otherObj = transform.FindChild("Container - Left/Other").gameObject;		
		otherObj.transform.localScale = new Vector3(scaleHeight, scaleHeight, 1.0f);
		
		//無窮捲軸
		GameObject grid = transform.FindChild("Container - Left/Left Scroll View/Grid").gameObject;		
		grid.transform.localScale = new Vector3(scaleHeight, scaleHeight, 1.0f);	
		UIPanel panel = transform.FindChild("Container - Left/Left Scroll View").GetComponent<UIPanel>();	
		
		// All four clip values (position and size) are multiplied by the same factor.
		panel.SetRect(panel.baseClipRegion.x * GameManager.gameScale, panel.baseClipRegion.y * GameManager.gameScale, panel.baseClipRegion.z * GameManager.gameScale, panel.baseClipRegion.w * GameManager.gameScale);				
	}

	// Update is called once per frame
	void Update () {
		
	}
}
