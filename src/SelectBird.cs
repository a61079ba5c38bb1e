/*
 * Scales the bird-selection screen once at start by GameManager.gameScale: the "Other" group, the
 * grid, the scroll view's clip region and height offset, and the scroll bar.
 */
using UnityEngine;

public class SelectBird : MonoBehaviour
{
	void Start()
	{
		GameObject btn_cage;
		UIPanel uiPanel;
		GameObject scrollBar;
		
		// other
		btn_cage = transform.FindChild("Other").gameObject;
		btn_cage.transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);
		
		// scroll grid
		btn_cage = transform.FindChild("Scroll/Scroll View/UIGrid").gameObject;
		btn_cage.transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);
		
		// panel
		uiPanel = transform.FindChild("Scroll/Scroll View").GetComponent<UIPanel>();
		// All four clip values are multiplied, so with gameScale 2 a region of 0, 0, 400, 300
		// becomes 0, 0, 800, 600.
		uiPanel.SetRect(uiPanel.baseClipRegion.x * GameManager.gameScale, 
							uiPanel.baseClipRegion.y * GameManager.gameScale, 
									uiPanel.baseClipRegion.z * GameManager.gameScale, 
												uiPanel.baseClipRegion.w * GameManager.gameScale);
		// Only the y offset is scaled; x and z stay as they are.
		uiPanel.transform.localPosition = new Vector3(uiPanel.transform.localPosition.x, 
															uiPanel.transform.localPosition.y * GameManager.gameScale, 
																	uiPanel.transform.localPosition.z);
		
		// scroll bar
		scrollBar = transform.FindChild("Scroll/Scroll Bar").gameObject;
		scrollBar.transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);
		// Unlike the panel, all three position components are scaled here.
		scrollBar.transform.localPosition = scrollBar.transform.localPosition * GameManager.gameScale;
	}
	
	void Update()
	{
		
	}
}
