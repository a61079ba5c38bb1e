/*
 * Drives a stage gate. Each enable hides both side particle effects and switches the gate sprite
 * between two images in turn. Touch shows one side's effect at a given height.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    private GameObject leftParticleObj;
    private GameObject rightParticleObj;
    private UISprite gateSprite;
    private int cnt;

	void Awake ()
    {
        this.leftParticleObj = transform.FindChild("LeftParticle/EF_StageC").gameObject;
        this.rightParticleObj = transform.FindChild("RightParticle/EF_StageC").gameObject;
        this.gateSprite = transform.FindChild("Gate/Sprite").GetComponent<UISprite>();
	}
	
	void Start ()
    {
	
	}
	
	void Update () 
    {
	
	}

    void OnEnable()
    {
        leftParticleObj.SetActive(false);
        rightParticleObj.SetActive(false);

        // cnt flips between 0 and 1 on every enable, so the first enable shows the 001 sprite, the
        // next shows the 002 sprite, and so on.
        if (cnt == 0)
        {
            cnt = 1;
            gateSprite.spriteName = "stage_to_stage_resource_001_50_";
        }
        else
        {
            cnt = 0;
            gateSprite.spriteName = "stage_to_stage_resource_002_50_";
        }

    }

    
    public void Touch(bool isLeft, float yPos)
    {
        if (isLeft)
        {
            // Only the local y changes, so x and z keep the particle on its own side of the gate.
            leftParticleObj.transform.localPosition = new Vector3(leftParticleObj.transform.localPosition.x, yPos, leftParticleObj.transform.localPosition.z);
            leftParticleObj.SetActive(true);
        }
        else
        {
            rightParticleObj.transform.localPosition = new Vector3(rightParticleObj.transform.localPosition.x, yPos, rightParticleObj.transform.localPosition.z);
            rightParticleObj.SetActive(true);
        }
    }
}
