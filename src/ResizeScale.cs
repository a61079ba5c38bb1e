/*
 * On start, sets X and Y scale to GameManager.gameDyScale.
 */
using UnityEngine;

public class ResizeScale : MonoBehaviour
{
	void Start ()
	{
		transform.localScale = new Vector3 (GameManager.gameDyScale, GameManager.gameDyScale, 1f);
	}
}
