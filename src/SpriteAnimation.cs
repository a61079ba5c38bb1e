/*
 * Base for components that animate a UISprite by switching frame names. A subclass calls Init
 * first, which strips two characters from the current name to get the base. It then calls
 * AnimationHandler each frame, which returns the new frame index or -1 when the frame did not
 * change. ChangeSprite swaps part of the base name and restarts at frame 0.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour {

	public GamePlayState[] notMoveState;
	
	private string setSpriteName;
	private string spriteName;
	public string[] nameSuffix;
	
	private UISprite sprite;
	public float aniFrameTime = 0.1f;
	private int aniFrame;
	private float time;
	
	void Awake() {
		
	}
	
	// Use this for initialization
	void Start () {
		aniFrame = 0;
		time = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
	}

	void OnDisable() {
		spriteName = setSpriteName;
	}

	/**
	 * 스프라이트 초기화
	 * **/
	public void Init() {
		sprite = transform.GetComponent<UISprite>();
		if(sprite != null) {
			// If no UISprite is present, the names stay unset, and later frame changes would fail
			// on the null sprite.
			setSpriteName = sprite.spriteName.Substring(0, sprite.spriteName.Length-2);
			spriteName = setSpriteName;
		}
	}
	
	//스프라이트 프레임 이동
	protected int AnimationHandler () {
		// 움직이면 안될 상태일때
		if(GameManager.gamePlayState == GamePlayState.Pause) {
			// Pause stops animation even when it is not listed in notMoveState.
			return -1;
		}
		for(int i=0; i < notMoveState.Length; ++i) {
			if (GameManager.gamePlayState == notMoveState[i]) {
				return -1;
			}
		}
		
		// 값이 0일때
		if(aniFrameTime == 0) {
			// An aniFrameTime of 0 advances one frame on every call.
			return GetAniFrame();
		} 
		
		// 애니메이션 처리
		else {
			time += Time.deltaTime;
			
			if(time >= aniFrameTime) {
				time -= aniFrameTime;
				
				return GetAniFrame();
			}
		}
		
		return -1;
	}
	
	//애니메이션
	private int GetAniFrame() {
		// The index is incremented before use, so with three suffixes the frames shown after start
		// run 1, 2, 0, 1.
		aniFrame +=1;
		if(aniFrame >= nameSuffix.Length) aniFrame = 0;
		sprite.spriteName = spriteName + nameSuffix[aniFrame];
		return aniFrame;
	}
	
	//애니메이션의 스트링을 원하는 스트링으로 체인지
	protected void ChangeSprite(string originStr, string changeStr) {
		time = 0f;
		aniFrame = 0;
		// Replace changes every occurrence of originStr, and OnDisable later restores the
		// unchanged base.
		spriteName = spriteName.Replace(originStr, changeStr);
		sprite.spriteName = spriteName + nameSuffix[aniFrame];
		sprite.MakePixelPerfect();
	}
	
	//스프라이트 방향 변경
	protected void SetSpriteFlip(UIBasicSprite.Flip flip) {
		sprite.flip = flip;
	}
}
