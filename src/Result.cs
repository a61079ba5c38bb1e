/*
 * On start, sets X and Y scale to GameManager.gameScale, Z to one.
 */
using UnityEngine;

public class Result : MonoBehaviour
{
	void Start ()
	{
		transform.localScale = new Vector3 (GameManager.gameScale, GameManager.gameScale, 1f);
	}

	void Update ()
	{

	}
}
