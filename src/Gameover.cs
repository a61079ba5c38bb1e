/*
 * Shows the revival cost and the player's jewel count each time the game-over panel is enabled.
 * Start scales the panel once by the shared game scale.
 */
using UnityEngine;

public class Gameover : MonoBehaviour
{
    private UILabel needJewelNumLabel;
    private UILabel nowJewelNumLabel;


	void Awake ()
    {
        needJewelNumLabel = transform.FindChild("Down/Sprite (box)/Sprite (continue_box)/Label").GetComponent<UILabel>();
        nowJewelNumLabel = transform.FindChild("Up/Jewel/Label").GetComponent<UILabel>();
	}
	
	void Start ()
    {
        this.transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1f);
	}
	
	void Update () 
    {
	
	}

    void OnEnable()
    {
        // The cost is indexed by revivalCnt. Once revivalCnt passes the end of the table, the
        // label keeps its previous text.
        if (GameManager.revivalCnt < GameData.Basic.NeedRevivalJewelNum.Length)
        {
            this.needJewelNumLabel.text = "x " + (GameData.Basic.NeedRevivalJewelNum[GameManager.revivalCnt]).ToString();
        }

        this.nowJewelNumLabel.text = GameData.Instance.save.haveJewel.ToString();

    }
}
