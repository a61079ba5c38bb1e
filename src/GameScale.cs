/*
 * Sets the shared game scale from screen width in Awake and, in Start, the design-to-screen size
 * ratio.
 */
using UnityEngine;

public class GameScale : MonoBehaviour
{
    void Awake()
    {
        GameManager.gameScale = Screen.width / GameManager.SET_WIDTH;
    }

	// Use this for initialization
	void Start ()
    {
        GameManager.screenRatio_1 = new Vector2(GameManager.SET_WIDTH / Screen.width, GameManager.SET_HEIGHT / Screen.height); 
	}
}
