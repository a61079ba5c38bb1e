/*
 * Scales the editor UI to the screen height on Awake, using 1000 pixels as the reference, so an
 * 800-pixel-tall screen gives a gameScale of 0.8. The background, the left and right containers
 * and the main window panel are scaled, and each container's x and y position is multiplied by the
 * same factor, with z set to 1.
 */
using UnityEngine;

public class ReScale : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it is ready before other scripts' Start methods run; MouseManager.Start
	/// logs it.
	/// </summary>
	public static float gameScale;
	
	void Awake() {
		float mainWindowHight = 1000.0f;
		
		//背景圖片比例
		gameScale = Screen.height / mainWindowHight;

		//背景
		GameObject background = transform.FindChild("Background").gameObject;		
		background.transform.localScale = new Vector3(gameScale, gameScale, 1.0f);
		
		//左邊UIPanel
		GameObject containerLeft = transform.FindChild("Container - Left").gameObject;		
		ReScaleObject(containerLeft, gameScale);
		containerLeft.transform.localPosition = new Vector3(containerLeft.transform.localPosition.x * gameScale, containerLeft.transform.localPosition.y * gameScale, 1.0f);
		
		//右邊UIPanel
		GameObject containerRight = transform.FindChild("Container - Right").gameObject;		
		ReScaleObject(containerRight, gameScale);
		containerRight.transform.localPosition = new Vector3(containerRight.transform.localPosition.x * gameScale, containerRight.transform.localPosition.y * gameScale, 1.0f);
		
		//主要UIPanel
		GameObject panelMain = transform.FindChild("Window Panel").gameObject;		
		ReScaleObject(panelMain, gameScale);
		panelMain.transform.localPosition = new Vector3(panelMain.transform.localPosition.x * gameScale, panelMain.transform.localPosition.y * gameScale, 1.0f);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The object passed in must have "Other", "Scroll View/UIGrid" and a "Scroll View" holding a
	/// UIPanel. The clip rectangle is scaled too, so the visible area grows or shrinks with its
	/// contents.
	/// </summary>
	private void ReScaleObject(GameObject obj, float gameScale) {
		GameObject otherObj = obj.transform.FindChild("Other").gameObject;		
		otherObj.transform.localScale = new Vector3(gameScale, gameScale, 1.0f);
		
		GameObject grid = obj.transform.FindChild("Scroll View/UIGrid").gameObject;		
		grid.transform.localScale = new Vector3(gameScale, gameScale, 1.0f);	
		UIPanel panel = obj.transform.FindChild("Scroll View").GetComponent<UIPanel>();				
		panel.SetRect(panel.baseClipRegion.x * gameScale, panel.baseClipRegion.y * gameScale, panel.baseClipRegion.z * gameScale, panel.baseClipRegion.w * gameScale);						
	}
}
