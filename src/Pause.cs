using UnityEngine;

public class Pause : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
