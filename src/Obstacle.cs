/*
 * Sets a uniform x and y scale from GameManager.gameDyScale when Init runs.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Init ()
	{
		transform.localScale = new Vector3(GameManager.gameDyScale, GameManager.gameDyScale, 1f);
	}
}
