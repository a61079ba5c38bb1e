/*
 * Scales the in-game UI root by gameScale. When the vertical scale differs, it moves the Up and
 * Down panels apart to match.
 */
using UnityEngine;

public class InGame : MonoBehaviour
{

	void Start ()
    {
        this.transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);

        if (GameManager.gameScale != GameManager.gameDyScale)
        {
            // Dividing by gameScale cancels the root's scaling. For example, gameDyScale 1.2 and
            // gameScale 1 give panelY 340.8.
            float panelY = 284f * GameManager.gameDyScale * (1f / GameManager.gameScale);
            GameObject upObj = this.transform.FindChild("Up").gameObject;
            upObj.transform.localPosition  = new Vector3(0f,        panelY, 0f);

            GameObject downObj = this.transform.FindChild("Down").gameObject;
            downObj.transform.localPosition = new Vector3(0f, -panelY, 0f);
        }
	}
	
	void Update () {
	
	}
}
