/*
 * Scales the popup by GameManager.gameScale on start and, on each enable, fills the prompt,
 * quantity and price labels, the quantity and price being fixed literals.
 */
using UnityEngine;

public class RevivalItemBuy : MonoBehaviour
{
	void Start ()
	{
		transform.localScale = new Vector3 (GameManager.gameScale, GameManager.gameScale, 1f);
	}

	void Update ()
	{

	}

	void OnEnable ()
	{
		transform.FindChild ("Sprite (box)/Sprite (text)/Label (text)").GetComponent<UILabel> ().text = GameUtil.GetTextValue( "buy_revival_item" );
		transform.FindChild ("Sprite (box)/Sprite (text)/context/Label (num)").GetComponent<UILabel> ().text = "x " + 10;
		transform.FindChild ("Sprite (box)/Sprite (text)/context/Label (price)").GetComponent<UILabel> ().text = GameUtil.GetTextValue( "cash_buy" ) + " " + 0.99f ;
	}
}
