using UnityEngine;

public class Pause : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float rtnValue = GameManager.gameScale;
		transform.localScale = new Vector3(rtnValue, rtnValue, 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
