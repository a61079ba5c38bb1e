/*
 * Floats a sprite upward, fades it out, then deactivates the object; OnEnable restarts the effect
 * only while GameManager.isLoadStart is set.
 */
using UnityEngine;

public class MineItem : MonoBehaviour {
	private UISprite itemSprite;
	
	private float lifeTime;
	private float alphaGap;
		
	void Awake () {
		itemSprite = transform.FindChild("Sprite").GetComponent<UISprite>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Process();
	}
	
	void OnEnable() {	
		if (GameManager.isLoadStart) {//按下Bottom Panel submit時
			lifeTime = 0;
			alphaGap = 0;
						
			itemSprite.color = new Color(1, 1, 1, 1);
			transform.localPosition = new Vector3(0, 50, 0);
		}
	}
	
	private void Process() {
		lifeTime += Time.deltaTime;		
		// Moves 1.25 units per frame, so the rise speed follows the frame rate.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 1.25f, transform.localPosition.z);
		// The sprite stays fully opaque for 0.25 s, then fades over one second: at lifeTime 0.75
		// alpha is 0.5, and at 1.25 the object deactivates.
		if (lifeTime > 0.25f) {
			alphaGap = lifeTime - 0.25f;
			//數值太大的狀況
			if (alphaGap > 1.0f) {
				alphaGap = 1.0f;
			}
			itemSprite.color = new Color(1, 1, 1, 1 - alphaGap);
			//消滅gameobject
			if (alphaGap == 1.0f) {
				gameObject.SetActive(false);
			}
		}
	}
}
