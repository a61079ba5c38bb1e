using UnityEngine;

public class Obstacle : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Scales the obstacle layer by the screen-dependent gameDyScale.
	/// </summary>
	public void Init ()
	{
		float rtnValue = GameManager.gameDyScale;
		transform.localScale = new Vector3(rtnValue, rtnValue, 1f);
	}
}
