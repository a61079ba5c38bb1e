/*
 * Builds every map group from the editor's map data at start-up, then scrolls them sideways as an
 * endless course by recycling a small pool of live groups. Update sends each frame to MoveObject
 * for the normal stage or to MoveObjectBonus for the bonus stage. Each of these shifts the live
 * groups by one step and retires any group past the edge. When only two groups remain live, it
 * asks CreateObject or CreateObjectBonus for the next one. CreateObject picks the next group from
 * counters kept across calls, and it inserts a five-group gate at set counts. Init sets the scroll
 * direction and offset that both stages read.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour {
	/// <summary>
	/// One pool slot. As a struct it lives inside the array, so the code writes its fields through
	/// the array element; a copied local would not update the slot.
	/// </summary>
	public struct ObjectPool
	{
		public GameObject obj;
		public Transform trans;
		public bool isLive;
		public int index;
	}

	/// <summary>
	/// Multiplies the random pick in the first and fourth level tiers, so a pick of 2 starts at
	/// group 6 before CreateObject shifts it one on.
	/// </summary>
	private const int levelMultiple = 3;	//레벨당 곱해지는 기둥개수
	private const int levelGroup = 5;	//레벨그룹

	private GameProcessor gameProcessor;	//GameProcessor

	private GameObject obstacleObj;	//장애물 오브젝트

	//일반스테이지
	private List<GameObject> groupObj = new List<GameObject>();
	/// <summary>
	/// Three slots for the normal stage. A third group is only spawned while exactly two are live.
	/// </summary>
	public ObjectPool[] objPool = new ObjectPool[3];	//오브젝트 풀
	private Vector3 tempVector3 = Vector3.zero;
	private Vector2 tempVector2 = Vector2.zero;
	private int waveIndex;	//웨이브인덱스
	private int objectIndex;	//오브젝트인덱스
	[HideInInspector] public int blockIndex;	//블록인덱스
	
	private int moveBlockCnt;	//이동한 블록개수
	private int moveBlockGroupCnt;	//이동한 블록그룹개수
	
	private Vector3 birdDirection;	//새 이동방향
	/// <summary>
	/// Set to -1 when the bird faces right and 1 when it faces left. It is multiplied into spawn x,
	/// so new groups start on the side they scroll away from.
	/// </summary>
	private int offset;	//차이값

	private GameObject startLineObj;	//시작라인 오브젝트
	private bool isFirstBlock;	//시작라인 셋팅을 위한 처음 블록 체크
	private int startBlockIndex;	//시작라인 체크를 위한 블록 인덱스

	//보너스 스테이지
	private List<GameObject> groupObjBonus = new List<GameObject>();
	public ObjectPool[] objPoolBonus = new ObjectPool[3];	//오브젝트 풀
	private int waveIndexBonus;	//웨이브인덱스
	private int objectIndexBonus;	//오브젝트인덱스
	[HideInInspector] public int blockIndexBonus;	//블록인덱스
	private bool bonusEndCheck;	//보너스스테이지 종료 체크
	/// <summary>
	/// Set in LoadMapData to the map data count minus the bonus and gate block totals. A gate in
	/// CreateObject reads five groups starting here.
	/// </summary>
	private int gateObjIndex;	//게이트 오브젝트의 인덱스 번호

	private bool isGateObj;	//게이트 체크
	/// <summary>
	/// The moveBlockCnt value at which the next gate starts. Init sets 48, or 23 in multiplay, and
	/// each gate adds 50, so single play meets gates at 48, 98 and 148.
	/// </summary>
	private int gateCheckNum;	//게이트 체크 넘버
	/// <summary>
	/// Scroll step of the latest frame, computed by MoveObject or MoveObjectBonus and reused by
	/// MoveCoinMoveObj.
	/// </summary>
	private Vector3 tempMoveVector3;
	private GameObject coinMoveObj;
	private int bonusAlphabetCnt;	//보너스스테이지 알파벳 개수
	
	void Awake()
	{
		// These children must exist. FindChild returns null for a missing path, and the
		// .gameObject access then fails.
		startLineObj = transform.FindChild("StartLine").gameObject;
		obstacleObj = transform.FindChild("Obstacle").gameObject;
		coinMoveObj = transform.FindChild("Obstacle/CoinMove").gameObject;
	}

	void Start () 
	{
		gameProcessor = transform.GetComponent<GameProcessor>();
		LoadMapData();
	}
	
	void Update () 
	{
		// Groups scroll only in these sub-states, so they stay put in any other play state such as
		// PreStart. In the bonus stage they move only from Start to End, not while bonusPlayState
		// is Nothing.
		if (GameManager.gameState == GameState.Play)
		{
			switch (GameManager.gamePlayState)
			{
				case GamePlayState.Loading:
				case GamePlayState.Opening2:
				case GamePlayState.Play:
					MoveObject();
					break;

				case GamePlayState.BonusStage:
					switch (GameManager.bonusPlayState)
					{
						case BonusPlayState.Start:
						case BonusPlayState.Play:
						case BonusPlayState.End:
							MoveObjectBonus();
							break;
					}
					break;
			}
		}
	}

	/**
	 * 맵 데이터 불러오기
	 */ 
	public void LoadMapData()
	{
		// Fills GameData.Instance.mapData before it is read below. Each block becomes one Group
		// object with one child per object entry. Main blocks go under Obstacle; blocks from
		// BONUS_BLOCK_START_NUM on go under BonusMode, where numbering restarts at 0.
		MapEditorGrid.LoadMapData_Game();

		Transform mainTrans = transform.FindChild("Obstacle");
		Transform bonusTrans = transform.FindChild("BonusMode");

		GameObject obj = null;
		bool isBonusMap;
		int i = 0;
		for (; i < GameData.Instance.mapData.blockData.Count; i++)
		{
			if (i >= MapEditorGrid.BONUS_BLOCK_START_NUM)
			{
				isBonusMap = true;
				obj = SpawnObject(bonusTrans, "Group", (i-MapEditorGrid.BONUS_BLOCK_START_NUM).ToString(), Vector3.zero, -1);
			}
			else 
			{
				isBonusMap = false;
				obj = SpawnObject(mainTrans, "Group", i.ToString(), Vector3.zero, -1);
			}

			for (int j = 0; j < GameData.Instance.mapData.blockData[i].objectData.Count; j++)
			{
				// Children pass their block number rather than -1, so SpawnObject can give a
				// BonusStage object its letter sprite.
				SpawnObject(obj.transform, 
				            GameData.Instance.mapData.blockData[i].objectData[j].spriteName,
							string.Empty,
				            GameData.Instance.mapData.blockData[i].objectData[j].position,
				            i);
			}

			if (isBonusMap)	groupObjBonus.Add(obj);
			else 			groupObj.Add(obj);
		}

		// The loop leaves i equal to the block count. For example, with 60 blocks, 10 bonus and 5
		// gate blocks in total, gateObjIndex is 45.
		gateObjIndex = i - MapEditorGrid.BONUS_BLOCK_TOTAL_NUM - MapEditorGrid.GATE_BLOCK_TOTAL_NUM;

		// The groups at gateObjIndex + 2 and + 3 are renamed one number higher so the gate group
		// spawned next can take the freed name. With gateObjIndex 45 they become Group48 and
		// Group49, and the gate becomes Group47.
		obj = groupObj[gateObjIndex + 2];
		obj.name = "Group" + (gateObjIndex + 3);

		obj = groupObj[gateObjIndex + 3];
		obj.name = "Group" + (gateObjIndex + 4);

		obj = SpawnObject(mainTrans, "Group_Gate", (gateObjIndex + 2).ToString(), Vector3.zero, -1);
		obj.name = "Group" + (gateObjIndex + 2);
		// The gate group goes in two places before the end of the main list, which shifts the last
		// two groups one index on.
		groupObj.Insert(groupObj.Count - 2, obj);
	}

	/**
	 * 그룹 오브젝트 생성하기
	 * @parentTrans 부모 transform
	 * @name		오브젝트 이름
	 * @num			오브젝트 번호
	 * @pos			위치
	 * @blockNum	블록 번호
	 */ 
	private GameObject SpawnObject(Transform parentTrans, string name, string num, Vector3 pos, int blockNum)
	{
		string path = "Prefab/MapEditor/";
		// Loads the prefab named by name from Resources under Prefab/MapEditor. It places it under
		// parentTrans at pos with zero rotation and unit scale, and names it name plus num.
		GameObject tempObj = Instantiate(Resources.Load(path + name)) as GameObject;
		tempObj.transform.parent = parentTrans;
		tempObj.transform.localPosition = pos;
		tempObj.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
		tempObj.transform.localScale = Vector3.one;
		tempObj.name = name + num;

		// Group containers pass -1 and skip this. Only a child named BonusStage gets its Sprite
		// child set from the letter cycle and resized to pixel size.
		if (blockNum != -1)
		{
			if (name == "BonusStage")
			{
				UISprite alphSprite = tempObj.transform.FindChild("Sprite").GetComponent<UISprite>();
				alphSprite.spriteName = GetBonusSpriteName();
				alphSprite.MakePixelPerfect();
			}
		}
		
		return tempObj;
	}

	/**
	 * 보너스 알파벳 이름 구해오기
	 */ 
	private string GetBonusSpriteName()
	{
		// Counts 1, 2, 3 and then starts over. From 0, the calls return A, F and B, and the reset
		// at 3 makes the fourth call return A again.
		if (bonusAlphabetCnt >= 3)
		{
			bonusAlphabetCnt = 0;
		}

		bonusAlphabetCnt++;
		if (bonusAlphabetCnt == 1)
		{
			return "bonus_A_001";
		}
		else if (bonusAlphabetCnt == 2)
		{
			return "bonus_F_001";
		}
		else
		{
			return "bonus_B_001";
		}
	}

	/**
	 * 보너스스테이지 변경
	 */ 
	public void ChangeBonusStage ()
	{
	}

	/**
	 * 보너스 스테이지 진행 함수 체크 용
	 */ 
	private void NextBonusPlayState()
	{
		// Called by name through Invoke, so renaming it breaks both Invoke calls. Start moves the
		// bonus run into Play. End restores the bird, clears the bonus groups and hands back to
		// the normal stage. Other states do nothing.
		switch (GameManager.bonusPlayState)
		{
			case BonusPlayState.Start:
				gameProcessor.birdManager.bounsUp2Obj.SetActive(false);
				GameManager.bonusPlayState = BonusPlayState.Play;
				gameProcessor.birdManager.PlayBonusStage();
				break;

			case BonusPlayState.End:
				gameProcessor.birdManager.bounsDown1Obj.SetActive(false);
				gameProcessor.birdManager.SetBirdPosition(false);
				EndBonusStage();
				GameManager.gamePlayState = GamePlayState.Play;
				gameProcessor.birdManager.BackPlayStage();
				break;
		}
	}

	/**
	 * 보너스스테이지 초기화
	 */ 
	public void InitBonusStage()
	{
		// Leaving the Play sub-state stops Update from calling MoveObject, so the normal groups
		// freeze while the bonus stage runs.
		GameManager.gamePlayState = GamePlayState.BonusStage;
		GameManager.bonusPlayState = BonusPlayState.Nothing;
		bonusEndCheck = false;
		// Shifts the whole normal course 5000 units aside. EndBonusStage subtracts the same 5000,
		// so the two calls must stay paired.
		obstacleObj.transform.localPosition = GetTempVector3(obstacleObj.transform.localPosition.x + 5000f, obstacleObj.transform.localPosition.y, obstacleObj.transform.localPosition.z);

		gameProcessor.background.ChangeBonusStage(true);
		gameProcessor.birdManager.SetBirdPosition(true);

		for (int i = 0; i < groupObjBonus.Count; i++)
		{
			groupObjBonus[i].SetActive(false);
		}

		for (int i = 0; i < objPoolBonus.Length; i++)
		{
			objPoolBonus[i] = new ObjectPool();
			objPoolBonus[i].obj = null;
			objPoolBonus[i].isLive = false;
		}

		waveIndexBonus = 0;
		objectIndexBonus = 0;
		blockIndexBonus = 0;

		// Picks a random starting group among 0, 8, 16 and 24, because Random.Range with ints
		// excludes the upper bound.
		objectIndexBonus = Random.Range(0, 4) * 8;

		// Relies on offset from Init. With the bird facing right, offset is -1, and the two groups
		// start at minus half and minus one and a half screen widths.
		float xx = GameManager.SET_WIDTH_HALF * offset;

		CreateObjectBonus(xx);
		CreateObjectBonus(xx + GameManager.SET_WIDTH * offset);

		GameManager.bonusPlayState = BonusPlayState.Start;

		gameProcessor.fade.Init(Fade.FadeValue.FadeOut, Color.white, 1f, 0f, 1f);

		gameProcessor.birdManager.bounsUp2Obj.SetActive(true);
		// The run stays in Start for one second while the fade plays, and then NextBonusPlayState
		// switches it to Play.
		Invoke("NextBonusPlayState", 1f);
	}

	/**
	 * 보너스스테이지 종료
	 */ 
	public void EndBonusStage ()
	{
		obstacleObj.transform.localPosition = GetTempVector3(obstacleObj.transform.localPosition.x - 5000f, obstacleObj.transform.localPosition.y, obstacleObj.transform.localPosition.z);
		gameProcessor.background.ChangeBonusStage(false);

		for (int i = 0; i < groupObjBonus.Count; i++)
		{
			groupObjBonus[i].SetActive(false);
		}

		for (int i = 0; i < objPoolBonus.Length; i++)
		{
			objPoolBonus[i] = new ObjectPool();
			objPoolBonus[i].obj = null;
			objPoolBonus[i].isLive = false;
		}
	}

	/**
	 * 오브젝트 생성(보너스 스테이지)
	 * @xx	x좌표
	 */ 
	private void CreateObjectBonus(float xx)
	{
		// Once BONUS_BLOCK_WAVE_NUM groups have been placed, this adds nothing more. The live
		// groups then drain off-screen and MoveObjectBonus ends the stage.
		if (waveIndexBonus < MapEditorGrid.BONUS_BLOCK_WAVE_NUM)
		{
			GameObject tempObj = groupObjBonus[objectIndexBonus];
			tempObj.SetActive(true);
			tempObj.transform.localPosition = GetTempVector3(xx, 0, 0);
			tempObj.transform.localRotation = Quaternion.Euler(GetTempVector3(0, 0, 0));
			tempObj.transform.localScale = GetTempVector3(1, 1, 1);
			tempObj.GetComponent<Group>().SetPosition();
			
			waveIndexBonus++;
			objectIndexBonus++;
			
			if (objectIndexBonus >= groupObjBonus.Count) objectIndexBonus = 0;
			
			int idx = GetFreeIndex(objPoolBonus);
			objPoolBonus[idx].obj = tempObj;
			objPoolBonus[idx].trans = tempObj.transform;
			objPoolBonus[idx].isLive = true;
			// Holds the already-advanced objectIndexBonus, the next group to use.
			objPoolBonus[idx].index = objectIndexBonus;
		}
	}

	/**
	 * 오브젝트 움직이기(보너스 스테이지)
	 */
	private void MoveObjectBonus()
	{
		// One frame's scroll. birdDirection already holds plus or minus SET_WIDTH along x, and it
		// is scaled by LAYER_SPEED and the smoothed frame time.
		tempMoveVector3 = (birdDirection *  GameManager.LAYER_SPEED * Time.smoothDeltaTime);
		
		GameManager.moveBonusDistance += tempMoveVector3.x;
		// The int cast drops partial meters before moveDir scales the count.
		GameManager.moveBonusMeter = GameManager.moveDir * (int)(GameManager.moveBonusDistance / GameManager.one_meter);

		// The fill runs down from 1 as the distance nears moveBonusTotalDistance. When moveDir
		// times the distance is a quarter of the total, the fill is 0.75.
		gameProcessor.uiManager.BonusAlphabetFill(1f - GameManager.moveDir * GameManager.moveBonusDistance / GameManager.moveBonusTotalDistance);
		
		for (int i = 0; i < objPoolBonus.Length; i++)
		{
			if (objPoolBonus[i].isLive)
			{
				objPoolBonus[i].trans.localPosition += tempMoveVector3;
				
				if (GameManager.birdDirection == BirdDirection.Right)
				{
					// A group past 1420 units on the leading side is hidden and its slot freed.
					if (objPoolBonus[i].trans.localPosition.x >= 1420f)
					{
						objPoolBonus[i].isLive = false;
						objPoolBonus[i].obj.SetActive(false);
					}
				}
				else
				{
					if (objPoolBonus[i].trans.localPosition.x <= -1420f)
					{
						objPoolBonus[i].isLive = false;
						objPoolBonus[i].obj.SetActive(false);
					}
				}
			}
		}
		
		// With two groups live, a group crossing 852 brings in the next one, placed one screen
		// width behind the other live group. That makes three live, so nothing more spawns until
		// one is retired.
		if (GetAllocCount(objPoolBonus) == 2)
		{
			for (int i = 0; i < objPoolBonus.Length; i++)
			{
				if (objPoolBonus[i].isLive)
				{
					if (GameManager.birdDirection == BirdDirection.Right)
					{
						if (objPoolBonus[i].trans.localPosition.x >= 852f)
						{
							for (int j = 0; j < objPoolBonus.Length; j++)
							{
								if (j != i && objPoolBonus[j].isLive)
								{
									CreateObjectBonus(objPoolBonus[j].trans.localPosition.x + GameManager.SET_WIDTH * -1);
									break;
								}
							}
						}
					}
					else
					{
						if (objPoolBonus[i].trans.localPosition.x <= -852f)
						{
							for (int j = 0; j < objPoolBonus.Length; j++)
							{
								if (j != i && objPoolBonus[j].isLive)
								{
									CreateObjectBonus(objPoolBonus[j].trans.localPosition.x + GameManager.SET_WIDTH);
									break;
								}
							}
						}
					}
				}
			}
		}
		else if (GetAllocCount(objPoolBonus) == 0 && !bonusEndCheck)
		{
			// bonusEndCheck stops this from repeating, since Update keeps calling this method
			// while bonusPlayState is End. The end waits one second for the fade before
			// NextBonusPlayState restores the normal stage.
			bonusEndCheck = true;
			GameManager.bonusPlayState = BonusPlayState.End;
			gameProcessor.birdManager.BirdTransform(-5000f, true, -1f);
			gameProcessor.fade.Init(Fade.FadeValue.FadeIn, Color.white, 0f, 1f, 1f);
			gameProcessor.birdManager.bounsDown1Obj.SetActive(true);
			gameProcessor.PlaySound(SoundKind.Revival);
			Invoke("NextBonusPlayState", 1f);
		}
	}
	
	/*
	 * 오브젝트 초기화
	 */
	public void Init () 
	{
		for (int i = 0; i < groupObj.Count; i++)
		{
			groupObj[i].SetActive(false);
		}

		for (int i = 0; i < objPool.Length; i++)
		{
			objPool[i] = new ObjectPool();
			objPool[i].obj = null;
			objPool[i].isLive = false;
		}

		for (int i = 0; i < groupObjBonus.Count; i++)
		{
			groupObjBonus[i].SetActive(false);
		}
		
		for (int i = 0; i < objPoolBonus.Length; i++)
		{
			objPoolBonus[i] = new ObjectPool();
			objPoolBonus[i].obj = null;
			objPoolBonus[i].isLive = false;
		}

		waveIndex = 0;
		objectIndex = 0;
		blockIndex = 0;

		moveBlockCnt = 0;
		moveBlockGroupCnt = 0;

		gateCheckNum = 48;
		if (GameManager.isMultiPlay)
		{
			gateCheckNum -= 25;
		}

		isFirstBlock = true;
		startBlockIndex = -1;

		if (GameManager.birdDirection == BirdDirection.Right)
		{
			// Facing right scrolls the course toward +x and spawns groups at negative x. Facing
			// left mirrors both.
			birdDirection = Vector3.right * GameManager.SET_WIDTH;
			offset = -1;
		}
		else
		{
			birdDirection = Vector3.left * GameManager.SET_WIDTH;
			offset = 1;
		}

		// The first group starts 1704 units out on the spawn side, and the second starts one
		// screen width further out.
		float xx = 1704f * offset;

		CreateObject(xx);
		CreateObject(xx + GameManager.SET_WIDTH * offset);

		coinMoveObj.transform.localPosition = Vector3.zero;
	}
	
	/*
	 * 오브젝트 생성
	 * @xx	x좌표
	 */
	private void CreateObject(float xx)
	{
		// Map editor mode walks the list in order and wraps at the end, with no gates or tiers.
		// The first group placed carries the start line, whose collider, rotation and position are
		// mirrored for a left-facing bird.
		if (GameManager.isMapEditor)
		{
			GameObject tempObj = groupObj[objectIndex];
			tempObj.SetActive(true);
			tempObj.transform.localPosition = GetTempVector3(xx, 0, 0);
			tempObj.transform.localRotation = Quaternion.Euler(GetTempVector3(0, 0, 0));
			tempObj.transform.localScale = GetTempVector3(1, 1, 1);
			
			waveIndex++;
			objectIndex++;
			
			if (objectIndex >= groupObj.Count) objectIndex = 0;
			
			int idx = GetFreeIndex(objPool);
			objPool[idx].obj = tempObj;
			objPool[idx].trans = tempObj.transform;
			objPool[idx].isLive = true;
			objPool[idx].index = objectIndex;

			if (isFirstBlock)
			{
				isFirstBlock = false;
				startBlockIndex = objectIndex;
				startLineObj.transform.parent = tempObj.transform;
				
				if (GameManager.birdDirection == BirdDirection.Right)
				{
					startLineObj.GetComponent<BoxCollider2D>().center = new Vector2(100f, 0f);
					startLineObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					startLineObj.transform.localPosition = GetTempVector3(600f, 0f, 0f);
				}
				else
				{
					startLineObj.GetComponent<BoxCollider2D>().center = new Vector2(-100f, 0f);
					startLineObj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
					startLineObj.transform.localPosition = GetTempVector3(-600f, 0f, 0f);
				}
			}
		}
		else
		{
			// A new block is chosen on the first call and when the placed-group count reaches
			// gateCheckNum. It is also chosen when the current block's group count from
			// blockNumber is used up, or after the five groups of a gate.
			if (moveBlockCnt <= 0 || moveBlockCnt == gateCheckNum || (!isGateObj && waveIndex >= MapEditorGrid.blockNumber[blockIndex]) || (isGateObj && waveIndex > 4))
			{
				if (isGateObj)	isGateObj = false;
				if (moveBlockCnt == gateCheckNum)
				{
					isGateObj = true;
					gateCheckNum += 50;
				}

				Debug.LogError("moveBlockCnt = " + moveBlockCnt);

				if (isGateObj)
				{
					// A gate reads groupObj from gateObjIndex on. It does not advance
					// moveBlockGroupCnt or the level tiers.
					objectIndex = gateObjIndex;
					waveIndex = 0;
				}
				else
				{
					if (GameManager.isMultiPlay)
					{
						// Multiplay takes the blocks in map order. objectIndex is the sum of the
						// group counts of all earlier blocks, so with blockNumber starting 3, 3,
						// 4, block 2 starts at group 6.
						blockIndex = moveBlockGroupCnt;

						objectIndex = 0;
						for (int i = 0; i < blockIndex; i++)
						{
							objectIndex += MapEditorGrid.blockNumber[i];
						}
					}
					else
					{
						int tempObjectIndex = objectIndex;

						while (true)
						{
							// Every fifth block after the first is a booster or shield block, and
							// other even ones are bonus blocks. Otherwise the pick range shifts
							// with moveBlockGroupCnt. The %5 test comes first, so counts such as
							// 10 and 20 take the booster or shield path.
							if (moveBlockCnt > 1 && (moveBlockGroupCnt % 5) == 0)
							{
								int rndBonusType = Random.Range(0, 2);
								
								blockIndex = Random.Range(0, 5);
								
								if (rndBonusType == 0)
								{
									// For example, a pick of 2 gives objectIndex 128 and
									// blockIndex 32, and the shift below makes them 129 and 33.
									objectIndex = (blockIndex*4) + 30 + 75 + 15;
									blockIndex += 30;
									
									Debug.LogError("booster block");
								}
								else
								{
									objectIndex = (blockIndex*4) + 30 + 75 + 15 + 20;
									blockIndex += 35;
									
									Debug.LogError("shield block");
								}
							}
							else if (moveBlockCnt > 1 && (moveBlockGroupCnt % 2) == 0)
							{
								blockIndex = Random.Range(0, 5);
								objectIndex = (blockIndex*4) + 30 + 75 + 15 + 20 + 20;
								blockIndex += 40;
								
								Debug.LogError("bonus block");
							}
							else if (moveBlockGroupCnt == 0)
							{
								blockIndex = 0;
								objectIndex = 0;
							}
							else if (moveBlockGroupCnt < 10)
							{
								blockIndex = Random.Range(0, 9);
								objectIndex = blockIndex * levelMultiple;
							}
							else if (moveBlockGroupCnt < 20)
							{
								// A pick of 3 gives objectIndex 45 and blockIndex 13, which become
								// 46 and 14 after the shift.
								blockIndex = Random.Range(0, 9);
								objectIndex = (blockIndex*5) + 30;
								blockIndex += 10;
							}
							else if (moveBlockGroupCnt < 30)
							{
								blockIndex = Random.Range(0, 9);
								objectIndex = (blockIndex*5) + 30 + 25;
								blockIndex += 15;
							}
							else if (moveBlockGroupCnt < 40)
							{
								blockIndex = Random.Range(0, 5);
								objectIndex = (blockIndex*levelMultiple) + 30 + 75;
								blockIndex += 25;
							}
							else
							{
								// From 40 blocks on, one pick in three uses the fourth tier's
								// range. The rest use the third tier's range, drawn from 0 to 9
								// rather than 0 to 8.
								int rndNum = Random.Range(0, 3);
								
								if (rndNum == 2)
								{
									blockIndex = Random.Range(0, 5);
									objectIndex = (blockIndex*levelMultiple) + 30 + 75;
									blockIndex += 25;
								}
								else
								{
									blockIndex = Random.Range(0, 10);
									objectIndex = (blockIndex*5) + 30 + 25;
									blockIndex += 15;
								}
							}

							// Picks again until it differs from the last objectIndex, which was moved
							// one on below, so the same group never comes twice in a row. The very
							// first pick is exempt.
							if (moveBlockGroupCnt == 0 || tempObjectIndex != objectIndex + 1)
							{
								break;
							}
						}
					}

					// Each single-play block after the first moves one group and one blockNumber
					// entry on from its pick.
					if (!GameManager.isMultiPlay && moveBlockGroupCnt > 0)
					{
						objectIndex++;
						blockIndex++;
					}

					Debug.LogError("blockIndex = " + blockIndex);
					Debug.LogError("objectIndex = " + objectIndex);
					Debug.LogError("moveBlockGroupCnt = " + moveBlockGroupCnt);

					moveBlockGroupCnt++;

					waveIndex = 0;
				}
			}


			moveBlockCnt++;

			
			// If the index runs past the map data count, objectIndex falls back to 0 while
			// waveIndex is kept.
			if (objectIndex + waveIndex > GameData.Instance.mapData.blockData.Count)	
			{
				objectIndex = 0;
				Debug.LogError("objectIndex error");
			}
			int idx = objectIndex + waveIndex;

			// The background changes while the third gate group is placed.
			if (isGateObj && waveIndex == 2)
			{
				gameProcessor.background.ChangeBackground();
			}
			
			GameObject tempObj = groupObj[idx];
			tempObj.SetActive(true);
			tempObj.transform.localPosition = GetTempVector3(xx, 0, 0);
			tempObj.transform.localRotation = Quaternion.Euler(GetTempVector3(0, 0, 0));
			tempObj.transform.localScale = GetTempVector3(1, 1, 1);

			tempObj.GetComponent<Group>().SetPosition();
			// GetNeedBonusAlphabet2 returns -1 when no letter is needed; otherwise the group gets
			// that letter.
			int alphabetIndex = gameProcessor.birdManager.GetNeedBonusAlphabet2();
			if (alphabetIndex != -1)
			{
				tempObj.GetComponent<Group>().SetBonusAlphabet(alphabetIndex);
			}
			
			waveIndex++;
			
			int freeIdx = GetFreeIndex(objPool);
			objPool[freeIdx].obj = tempObj;
			objPool[freeIdx].trans = tempObj.transform;
			objPool[freeIdx].isLive = true;
			// The slot records the group's own list index, which MoveObject compares with
			// startBlockIndex.
			objPool[freeIdx].index = idx;

			// Only the first group placed after Init carries the start line, 600 units ahead on
			// the facing side.
			if (isFirstBlock)
			{
				isFirstBlock = false;
				startBlockIndex = idx;
				startLineObj.transform.parent = tempObj.transform;
				
				if (GameManager.birdDirection == BirdDirection.Right)
				{
					startLineObj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					startLineObj.transform.localPosition = GetTempVector3(600f, 0f, 0f);
				}
				else
				{
					startLineObj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
					startLineObj.transform.localPosition = GetTempVector3(-600f, 0f, 0f);
				}
			}
		}
	}

	public void AddCoinToObject (GameObject birdObj)
	{
		// The coin is created at the bird and then moved under CoinMove. Unity keeps the world
		// position when the parent changes, so the coin stays where the bird was and then travels
		// with CoinMove.
		GameObject coinObj = Instantiate(Resources.Load("Prefab/MapEditor/Coin")) as GameObject;
		coinObj.transform.parent = birdObj.transform;
		coinObj.transform.localPosition = Vector3.zero;
		coinObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		coinObj.transform.localScale = Vector3.one;
		coinObj.name = "Coin";

		coinObj.transform.parent = coinMoveObj.transform;
	}

	private void MoveCoinMoveObj ()
	{
		// Shifts CoinMove and its coins by the same frame step applied to the groups.
		coinMoveObj.transform.localPosition += tempMoveVector3;
	}

	/*
	 * 오브젝트 움직이기
	 */
	private void MoveObject()
	{
		tempMoveVector3 = (birdDirection *  GameManager.LAYER_SPEED * Time.smoothDeltaTime);
		
		// Distance and meters count only once isGameStart is set. Groups still scroll before that,
		// during Loading and Opening2.
		if (GameManager.isGameStart)
		{
			GameManager.moveDistance += tempMoveVector3.x;
			GameManager.moveMeter = (GameManager.moveDir * (int)(GameManager.moveDistance / GameManager.one_meter));
			gameProcessor.uiManager.SetDistance(GameManager.moveMeter);
			GameData.Instance.gamePlay.moveDistance = GameManager.moveMeter;
			gameProcessor.birdManager.CheckMoveDistance();
		}
		
		for (int i = 0; i < objPool.Length; i++)
		{
			if (objPool[i].isLive)
			{
				objPool[i].trans.localPosition += tempMoveVector3;
				
				if (GameManager.birdDirection == BirdDirection.Right)
				{
					// While loading or in the opening, a group reaching -397.6 asks birdManager
					// for PreStart. Once gamePlayState is PreStart, Update no longer calls
					// MoveObject.
					if (GameManager.gamePlayState == GamePlayState.Loading || GameManager.gamePlayState == GamePlayState.Opening2)
					{
						if (objPool[i].trans.localPosition.x >= -397.6f)
						{
							gameProcessor.birdManager.ChangeGamePlayState(GamePlayState.PreStart, false);
						}
					}
					
					if (objPool[i].trans.localPosition.x >= 1420f)
					{
						objPool[i].isLive = false;
						objPool[i].obj.SetActive(false);

						// When the group carrying the start line is retired, the line returns
						// under this manager and is parked at -5000. startBlockIndex is cleared so
						// this runs only once.
						if (objPool[i].index == startBlockIndex)
						{
							startBlockIndex = -1;
							startLineObj.transform.parent = transform;
							startLineObj.transform.localPosition = GetTempVector3(-5000f, 0f, 0f);
						}
					}
				}
				else
				{
					if (GameManager.gamePlayState == GamePlayState.Loading || GameManager.gamePlayState == GamePlayState.Opening2)
					{
						if (objPool[i].trans.localPosition.x <= 397.6f)
						{
							gameProcessor.birdManager.ChangeGamePlayState(GamePlayState.PreStart, false);
						}
					}
					
					if (objPool[i].trans.localPosition.x <= -1420f)
					{
						objPool[i].isLive = false;
						objPool[i].obj.SetActive(false);
						
						if (objPool[i].index == startBlockIndex)
						{
							startBlockIndex = -1;
							startLineObj.transform.parent = transform;
							startLineObj.transform.localPosition = GetTempVector3(-5000f, 0f, 0f);
						}
					}
				}
			}
		}
		
		// The same refill rule applies as in the bonus stage. For example, facing right with the
		// other live group at -300, the new group goes to -300 minus SET_WIDTH.
		if (GetAllocCount(objPool) == 2)
		{
			for (int i = 0; i < objPool.Length; i++)
			{
				if (objPool[i].isLive)
				{
					if (GameManager.birdDirection == BirdDirection.Right)
					{
						if (objPool[i].trans.localPosition.x >= 852f)
						{
							for (int j = 0; j < objPool.Length; j++)
							{
								if (j != i && objPool[j].isLive)
								{
									CreateObject(objPool[j].trans.localPosition.x + GameManager.SET_WIDTH * -1);
									break;
								}
							}
						}
					}
					else
					{
						if (objPool[i].trans.localPosition.x <= -852f)
						{
							for (int j = 0; j <objPool.Length; j++)
							{
								if (j != i && objPool[j].isLive)
								{
									CreateObject(objPool[j].trans.localPosition.x + GameManager.SET_WIDTH);
									break;
								}
							}
						}
					}
				}
			}
		}
	}
	
	private int GetFreeIndex(ObjectPool[] pool)
	{
		// Returns the first slot that is not live. If every slot is live it returns 0, and the
		// caller writes over slot 0.
		int idx = 0;
		
		for (int i = 0; i < pool.Length; i++)
		{
			if (!pool[i].isLive)
			{
				idx = i;
				break;
			}
		}
		
		return idx;
	}
	
	private int GetAllocCount(ObjectPool[] pool)
	{
		int cnt = 0;
		
		for (int i = 0; i < pool.Length; i++)
		{
			if (pool[i].isLive)
			{
				cnt++;
			}
		}
		
		return cnt;
	}
	
	/// <summary>
	/// Writes into the shared scratch vector and returns it. Because Vector3 is a struct, the
	/// caller gets a copy that later calls leave untouched.
	/// </summary>
	private Vector3 GetTempVector3(float x, float y, float z)
	{
		tempVector3.x = x;
		tempVector3.y = y;
		tempVector3.z = z;
		return tempVector3;
	}
	
	private Vector3 GetTempVector2(float x, float y)
	{
		tempVector2.x = x;
		tempVector2.y = y;
		// The Vector2 to Vector3 conversion sets z to 0.
		return (Vector3)tempVector2;
	}
}
