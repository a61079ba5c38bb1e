/*
 * On start, scales the quest panel's Other block, grid and scroll bar by GameManager.gameScale in
 * X and Y, and scales the scroll view's clip rectangle and the scroll bar's position to match.
 */
using UnityEngine;

public class Quest : MonoBehaviour
{
	void Start ()
	{
		GameObject otherObj = transform.FindChild ("Other").gameObject;
		otherObj.transform.localScale = new Vector3 (GameManager.gameScale, GameManager.gameScale, 1f);
		GameObject gridObj = transform.FindChild ("Scroll/Scroll View/UIGrid").gameObject;
		gridObj.transform.localScale = new Vector3 (GameManager.gameScale, GameManager.gameScale, 1f);

		UIPanel panel = transform.FindChild ("Scroll/Scroll View").GetComponent<UIPanel> ();
		// All four clip values are multiplied, so a scale of 1.5 turns a 600-wide clip into 900.
		panel.SetRect (panel.baseClipRegion.x * GameManager.gameScale, panel.baseClipRegion.y * GameManager.gameScale, panel.baseClipRegion.z * GameManager.gameScale, panel.baseClipRegion.w * GameManager.gameScale);

		GameObject scrollObj = transform.FindChild ("Scroll/Scroll Bar").gameObject;
		scrollObj.transform.localScale = new Vector3 (GameManager.gameScale, GameManager.gameScale, 1f);
		scrollObj.transform.localPosition = scrollObj.transform.localPosition * GameManager.gameScale;
	}

	void Update ()
	{
	
	}
}
