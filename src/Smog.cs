/*
 * Acts as a trigger under a BirdManager. During Play or BonusStage, when the smog item is active
 * and the booster is not, any object tagged "Human" that enters is passed to HumanInfection.
 * "Hunter" and other tags do nothing. Init sets the tint from the saved bird group and stores the
 * base scale.
 */
using UnityEngine;

public class Smog : MonoBehaviour {
	
	//기본 벡터 운영용
	private Vector3 tempVector3 = Vector3.zero;
	
	private BirdManager birdManager;
	
	private UISprite sprite;
	private bool isScaleUp;
	private float scale;
	private float basicScale;
	private float reScale;

	void Awake() {
		// Requires the direct parent to carry a BirdManager. Otherwise the trigger handler fails
		// on first contact.
		birdManager = transform.parent.GetComponent<BirdManager>();
		sprite = transform.GetComponent<UISprite>();
		basicScale = 1f;
	}
	
	void Start () {
		isScaleUp = false;
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		if(GameManager.gamePlayState == GamePlayState.Play 
			|| GameManager.gamePlayState == GamePlayState.BonusStage) {
			if(!birdManager.isItemBooster) {
				if(birdManager.isItemSmog) {
					switch(col.gameObject.tag) {
					case "Hunter" :
						break;
					case "Human" :
						birdManager.HumanInfection(col.gameObject, col.gameObject.tag);
						break;
					}
				}
			}
		}
	}

	/**
	 * 연막 초기화
	 * **/
	public void Init(float setScale) {
		if(GameData.Instance.save.birdGroup == BirdGroup.Cure){
			sprite.color = new Color(255f/255f, 255f/255f ,255f /255f, 255f/255f);
		}else{
			// Any group other than Cure gets a green tint of (66, 130, 1) out of 255, fully
			// opaque.
			sprite.color = new Color(66f/255f, 130f/255f, 1f/255f, 255f/255f);
		}
		basicScale = setScale;
	}

	//기본 벡터 조작
	private Vector3 GetTempVector3(float x, float y, float z) {
		tempVector3.x = x;
		tempVector3.y = y;
		tempVector3.z = z;
		return tempVector3;
	}
}
