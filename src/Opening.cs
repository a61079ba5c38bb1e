/*
 * Plays the opening cloud sweep and hands control to GameProcessor at two points. Init stops the
 * music, tints the cloud and places it at startX on the facing side. One iTween move brings it to
 * the centre, where OneStep calls SetGame. Half a second later TwoStep sweeps it to the far side,
 * where MoveEnd hides it and starts play. For a right-facing bird the cloud goes from -2000 to 0
 * to 2000.
 */
using UnityEngine;
using System.Collections;

public class Opening : MonoBehaviour {
	[HideInInspector] public GameProcessor gameProcessor;	//GameProcessor

	private float tempDistance1;	//움직일 거리
	private float tempDistance2;	//움직인 거리
	private int checkIndex;	//체크인덱스
	
	private bool isLive;	//생명여부
	
	private UISprite cloudSprite;
	private SpriteRenderer cloudSprite2d;

	private float SET_SPEED = 80f;
	private float startX = -2000f;

	private GameObject cloudObj;
	private Hashtable cloudHash = new Hashtable();
	private int direct;

	void Awake () 
	{
		gameProcessor = transform.parent.GetComponent<GameProcessor>();
		cloudObj = transform.FindChild("Opening_Cure_Cloud").gameObject;
		cloudSprite = cloudObj.GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start () 
	{
	}

	void OnEnable ()
	{
		isLive = false;
	}

	/**
	 * 초기화
	 */
	public void Init()
	{
		gameProcessor.StopBgm();

		if (GameManager.birdDirection == BirdDirection.Right)	direct = 1;
		else														direct = -1;

		Color tempColor;
		if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
		{
			tempColor = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			// Cure birds get an untinted cloud; every other group gets this fixed tint.
			tempColor = new Color((66f/255f), (130f/255f), (1f/255f), 1f);
		}
		cloudSprite.color = tempColor;
		cloudObj.transform.localPosition = new Vector3(startX * direct, 0f, 0f);
		cloudObj.SetActive(true);

		tempDistance2 = 0f;
		checkIndex = 0;
		
		MakeCloudHash(0f, "OneStep");
	}

	void SetGame()
	{
		gameProcessor.SetGame();
	}

	/// <summary>
	/// Reuses one Hashtable, cleared first. A null methodName adds no completion callback;
	/// otherwise iTween calls that method by name on this object.
	/// </summary>
	void MakeCloudHash(float xDistance, string methodName)
	{
		cloudHash.Clear();
		cloudHash.Add("islocal", true);
		cloudHash.Add("easeType", iTween.EaseType.linear);
		cloudHash.Add("x", xDistance);
		cloudHash.Add("time", 0.75f);
		if (methodName != null)
		{
			cloudHash.Add("oncomplete", methodName);
			cloudHash.Add("oncompletetarget", gameObject);
		}
		iTween.MoveTo(cloudObj, cloudHash);
	}

	void OneStep()
	{
		gameProcessor.SetGame();
		Invoke("TwoStep", 0.5f);
	}

	void TwoStep()
	{
		MakeCloudHash(startX * direct * -1f, "MoveEnd");
	}

	void MoveEnd ()
	{
		cloudObj.SetActive(false);
		gameProcessor.PlayGame();
	}
}
