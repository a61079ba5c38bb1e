/*
 * Cycles a UISprite through frames named base name plus each entry of nameSuffix, one step per
 * aniFrameTime seconds, and freezes while the game state equals any entry of notMoveState.
 * Inpected only sets a flag. The next unfrozen Update replaces "civilian" with "zombie" in the
 * base name and restarts at frame 0. OnDisable restores the base name that Awake captured.
 */
using UnityEngine;

public class AnimationSprite : MonoBehaviour {

	public GamePlayState[] notMoveState;
	
	private string setSpriteName;
	private string spriteName;
	public string[] nameSuffix;
	
	private UISprite uiSprite;
	public float aniFrameTime = 0.1f;
	
	private int index;
	private float time;
	private bool isInpected;
	
	void Awake () {
		/**
		 * 초기화
		 * **/
		uiSprite = transform.GetComponent<UISprite>();
		// Drops the last two characters, so "civilian_01" gives the base "civilian_". A name
		// shorter than two characters throws here.
		setSpriteName = uiSprite.spriteName.Substring(0, uiSprite.spriteName.Length-2);
		spriteName = setSpriteName;
	}
	
	// Use this for initialization
	void Start () {
		index = 0;
		time = 0;
		isInpected = false;
	}

	/**
	 * 프래임 처리 운영
	 * **/
	void Update () {
		for(int i=0; i < notMoveState.Length; ++i) {
			if (GameManager.gamePlayState == notMoveState[i]) {
				return;
			}
		}

		/**
		 * 감염되었으면
		 * **/
		if(isInpected) {
			//초기화
			isInpected = false;
			time = 0f;
			index = 0;
			
			//변경
			spriteName = spriteName.Replace("civilian", "zombie");
			uiSprite.spriteName = spriteName + nameSuffix[index];
			uiSprite.MakePixelPerfect();
		}
		
		/**
		 * 프래임 시간마다 다음 스프라이트로 변경
		 * **/
		time += Time.deltaTime;
		
		if(time >= aniFrameTime) {
			// Subtracting keeps the overshoot: with time 0.13 and aniFrameTime 0.1, 0.03 carries
			// into the next frame. At most one frame advances per Update.
			time -= aniFrameTime;
			index +=1;
			
			if(index >= nameSuffix.Length) index = 0;
			
			uiSprite.spriteName = spriteName + nameSuffix[index];
		}
	}

	void OnEnable() {
	}

	void OnDisable() {
		spriteName = setSpriteName;
	}

	/**
	 * 감염되었을 경우 운영하는 
	 * **/
	public void Inpected() {
		isInpected = true;
	}

	void OnTriggerEnter2D(Collider2D col) {
		
	}

	void OnCollisionEnter2D(Collision2D col) {
	}
}
