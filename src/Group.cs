/*
 * Manages one repeated stage segment: five distance labels, an optional bonus letter sprite, and
 * the horizontal mirroring of its children when the bird changes direction. Awake finds the labels
 * and, if a BonusStage child exists, its sprite. It also records every child's local position.
 * SetDistanceLabel numbers the labels, SetPosition mirrors the layout, and SetBonusAlphabet picks
 * the letter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Group : MonoBehaviour
{
    
    private UILabel[] distanceLabel;
    private BirdDirection beforeDir;
    private BirdDirection nowDir;
    private int offset;
    private UISprite bonusAlphabetSprite;

    List<Vector3> saveLocalPosition = new List<Vector3>();

	void Awake ()
    {
        this.distanceLabel = new UILabel[5];

        for (int i = 0; i < distanceLabel.Length; i++)
        {
            this.distanceLabel[i] = transform.FindChild("Distance/Label (" + i + ")").GetComponent<UILabel>();
        }

        this.bonusAlphabetSprite = null;

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == "BonusStage")
            {
                this.bonusAlphabetSprite = transform.FindChild("BonusStage/Sprite").GetComponent<UISprite>() ;
            }
        }

        SavePostion();

        // beforeDir starts as Left, so SetPosition mirrors the children only when the bird's
        // direction first differs from Left, and after that only on each change.
        this.beforeDir = BirdDirection.Left;
        this.nowDir = BirdDirection.Left;
        this.offset = 1;
    }
	
	void OnEnable ()
    {


	}

    void OnDisable()
    {

    }

    void SavePostion()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Vector3 lp = transform.GetChild(i).localPosition;

            this.saveLocalPosition.Add(lp);
        }
    }

	public void SetDistanceLabel(int startNum)
    {
        // A negative startNum clears every label.
        if (startNum < 0)
        {
            for (int i = 0; i < this.distanceLabel.Length; i++)
            {
                this.distanceLabel[i].text = string.Empty;
            }
        }
        else
        {
            for (int i = 0; i < this.distanceLabel.Length; i++)
            {
                // Each segment covers five labels of one meter each. With startNum 2, facing Left
                // gives labels 0 to 4 the texts 11m to 15m. Facing Right reverses them, so label 0
                // shows 15m and label 4 shows 11m.
                if (GameManager.birdDirection == BirdDirection.Left)
                {
                    this.distanceLabel[i].text = ((startNum * this.distanceLabel.Length) + (i + 1)).ToString() + "m";
                }
                else
                {
                    this.distanceLabel[i].text = ((startNum * this.distanceLabel.Length) + (this.distanceLabel.Length - i)).ToString() + "m";
                }
            }
        }


        
    }

    public void SetPosition()
    {
        if (beforeDir != GameManager.birdDirection)
        {
            this.beforeDir = GameManager.birdDirection;

            for (int i = 0; i < transform.childCount; i++)
            {
                // Every child except StartLine has its local x negated, so two direction changes
                // bring back the first layout.
                if (transform.GetChild(i).name != "StartLine")
                {
                    Vector3 lp = transform.GetChild(i).localPosition;
                    transform.GetChild(i).localPosition = new Vector3(lp.x * -1f, lp.y, lp.z);
                }
            }
        }
    }

    public void SetBonusAlphabet(int index)
    {
        if (this.bonusAlphabetSprite != null)
        {
            // Half the time, the given index is replaced by a random 0, 1 or 2. Index 0 picks A, 1
            // picks F, and any other value, including out-of-range ones, picks B.
            int isRandom = Random.Range(0, 2);

            if (isRandom != 0) //random
            {
                index = Random.Range(0, 3);
            }

            if (index == 0)
            {
                this.bonusAlphabetSprite.spriteName = "bonus_A_001";
            }
            else if (index == 1)
            {
                this.bonusAlphabetSprite.spriteName = "bonus_F_001";
            }
            else
            {
                this.bonusAlphabetSprite.spriteName = "bonus_B_001";
            }
        }
    }
}
