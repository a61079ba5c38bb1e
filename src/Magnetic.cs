/*
 * While the play state is Nothing, items whose trigger this enters are collected through
 * FieldItem.GetItem for the bonus stage, booster and shield tags; coins and other tags are
 * ignored.
 */
using UnityEngine;

public class Magnetic : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnTriggerEnter2D( Collider2D col )
	{
		if( GameManager.gamePlayState == GamePlayState.Nothing ) {
			switch( col.gameObject.tag ) {

			case "Bonus_Stage":
				col.gameObject.GetComponent<FieldItem>().GetItem();
			break;

			case "Booster":
				col.gameObject.GetComponent<FieldItem>().GetItem();
			break;

			case "Shield":
				col.gameObject.GetComponent<FieldItem>().GetItem();
			break;

			case "Coin":
				break;
			}
		}
	}
}
