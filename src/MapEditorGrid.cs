/*
 * Builds the map editor's scrollable strip of background blocks, places obstacle prefabs on them,
 * and converts that layout to and from JSON map data. Start creates block "Item 0", AddList
 * appends further blocks whose numeric names MouseManager parses for the page counter, and
 * DeleteAllList cuts the strip back to that first block. SaveJson writes every block's children as
 * a name with integer x and y. LoadJson reads the saved file into GameData through LoadMapData,
 * then rebuilds the strip with LoadBlock. The static loaders append to GameData's block list in a
 * fixed order (main maps, then gate maps, then bonus maps) and record where each group starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEditorGrid : MonoBehaviour {
	// 建立block數量計算用
	private int blockNum;

	// Tween object
	private UICenterOnChild center;
	private UIPanel panel;
	private UIScrollView scrollView;
	private UIGrid grid;
	private UIScrollBar	scrollBar;
	private UIPanel scrollBarPanel;
	private UIToggle toggle;

	// 背景block prefab
	public GameObject backgroundPrefab;
	
	// Load map data
	public static string[] fileName = new string[]{
		"MapData_Start", 										//0  //星星閃耀
		
		"MapData_1a", "MapData_1b", "MapData_1c", "MapData_1d", //1 4		//3縫、4縫、5縫、6縫
		"MapData_1e", "MapData_1f", "MapData_1g", "MapData_1h", 
		"MapData_1i", "MapData_1j", 										  

		"MapData_2a", "MapData_2b", "MapData_2c", "MapData_2d", "MapData_2e", //2 5		//碰碰車、鐮刀
		
		"MapData_3a", "MapData_3b", "MapData_3c", "MapData_3d", "MapData_3e", //3 5		//小風扇
		
		"MapData_4a", "MapData_4b", "MapData_4c", "MapData_4d", "MapData_4e", //4 5		//大風扇
		
		"MapData_5a", "MapData_5b", "MapData_5c", "MapData_5d", "MapData_5e", //5 5		//面積1、面積2
		
		"MapData_6a", "MapData_6b", "MapData_6c", "MapData_6d", "MapData_6e", //6 5		//烏鴉
		
		"MapData_7a", "MapData_7b", "MapData_7c", "MapData_7d", "MapData_7e", //7 5		//傷心風扇小、傷心風扇大
		
		"MapData_8a", "MapData_8b", "MapData_8c", "MapData_8d", "MapData_8e"
	};	

	/// <summary>
	/// Has one entry per fileName entry, in the same order, 46 in all.
	/// </summary>
	public static int[] blockNumber = new int[]{
		1, 								//0		//星星閃耀
		
		3, 3, 3, 3,  					//1			//3縫、4縫、5縫、6縫
		3, 3, 3, 3, 
		3, 3,  							 

		5, 5, 5, 5, 5,  				//2			//碰碰車、鐮刀
		5, 5, 5, 5, 5,  				//3			//小風扇
		5, 5, 5, 5, 5,  				//4			//大風扇
		3, 3, 3, 3, 3,  				//5			//面積1、面積2
		4, 4, 4, 4, 4,  			    //6			//烏鴉
		4, 4, 4, 4, 4,  				//7			//傷心風扇小、傷心風扇大
		4, 4, 4, 4, 4					//8
	};

	public static string[] fileNameBonus = new string[]{
		"MapData_bonus01", "MapData_bonus02", "MapData_bonus03", "MapData_bonus04"
	};

	/// <summary>
	/// Four bonus maps of 8 blocks each; LoadMapData_Game sums these into BONUS_BLOCK_TOTAL_NUM,
	/// giving 32.
	/// </summary>
	public static int[] blockNumberBonus = new int[]{
		8, 8, 8, 8
	};

	/// <summary>
	/// Set by LoadMapData_Game to the block count after the main and gate maps are loaded, which is
	/// the index of the first bonus block.
	/// </summary>
	[HideInInspector]
	public static int BONUS_BLOCK_START_NUM;	

	[HideInInspector]
	public static int BONUS_BLOCK_TOTAL_NUM;				//加起來總長度

	[HideInInspector]
	public static int BONUS_BLOCK_WAVE_NUM = 8;				

	public static string[] fileNameGate = new string[]{
		"MapData_Gate1", "MapData_Gate2"
	};

	/// <summary>
	/// Two gate maps of 2 blocks each; LoadMapData_Game sums them into GATE_BLOCK_TOTAL_NUM, giving
	/// 4, the same value as its initializer.
	/// </summary>
	public static int[] blockNumberGate = new int[]{
		2, 2
	};

	/// <summary>
	/// Index of the first gate block: LoadMapData_Game sets it to the block count right after the
	/// main maps are loaded.
	/// </summary>
	[HideInInspector]
	public static int GATE_BLOCK_START_NUM;	

	[HideInInspector]
	public static int GATE_BLOCK_TOTAL_NUM = 4;				//加起來總長度

	[HideInInspector]
	public static int GATE_BLOCK_WAVE_NUM = 2;	

	/// <summary>
	/// SaveJson and LoadJson set this, and ButtonDelayReset clears it one second later; while it is
	/// set, further save and load presses return at once.
	/// </summary>
	public bool buttonDelay;
	
	// 所有background list物件
	List<GameObject> listObj = new List<GameObject>();
	
	/// <summary>
	/// Expects this object's parent to carry the UIPanel and UIScrollView, and the scene to contain
	/// the fixed paths below; the scroll bar object must hold both a UIScrollBar and a UIPanel.
	/// </summary>
	void Awake () {
		panel = this.transform.parent.GetComponent<UIPanel>();
		scrollView = this.transform.parent.GetComponent<UIScrollView>();
		scrollBar = GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Scroll Bar").GetComponent<UIScrollBar>();
		scrollBarPanel = GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Scroll Bar").GetComponent<UIPanel>();
		center = this.transform.GetComponent<UICenterOnChild>();
		grid = this.transform.GetComponent<UIGrid>();
		toggle = GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Control - Colored Checkbox").transform.GetComponent<UIToggle>();
	}
	
	// Use this for initialization
	void Start () {	
		// The grid orders its children by name, descending, whenever Reposition runs.
		grid.GetComponent<UIGrid>().onCustomSort = GameUtil.SortByNameDesc;
		// blockNum starts at 0 so that the first AddList produces "Item 0", the block that
		// LoadBlock later looks up by that exact name.
		blockNum = 0;	
		AddList();		
		GameManager.nowPage = 1;
		buttonDelay = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
									
	// Enable時呼叫
	void OnEnable () {
 
	}
	
	// 建立Prefab
	private GameObject AddList() {
		// Each new block is named "Item " plus the running count, and then the count is bumped.
		// With blockNum at 2, the new block is "Item 2" and totalPage becomes 3. MouseManager
		// reads the page back from the digits after the five-character prefix.
		GameObject go = NGUITools.AddChild(this.gameObject, backgroundPrefab);
		go.name = "Item " + (blockNum++).ToString();
		GameManager.totalPage = blockNum;
		listObj.Add(go);
		grid.Reposition();
		return go;
	}
	
	// 刪除最後一個Prefab
	private void DeleteList() {
		
	}
		
	// 刪除所有Prefab
	private void DeleteAllList() {		
		Debug.LogWarning("listObj.Count_1 = " + listObj.Count);	
						
		// Keeps the first block and removes listObj[1] until only one remains, then clears that
		// block's placed objects. With 5 blocks, four are destroyed, blockNum drops from 5 to 1,
		// and the next AddList yields "Item 1". Assumes at least one block exists, which Start
		// provides.
		while (true) {
			if (listObj.Count == 1) {
				GameObject beforeObj = listObj[0].transform.FindChild("Object").gameObject;				
				// DestroyImmediate shrinks childCount, so this loop runs from the last child.
				for (int i = beforeObj.transform.childCount - 1; i >= 0; i--) {
					GameObject go = beforeObj.transform.GetChild(i).gameObject;
					NGUITools.DestroyImmediate(go);
				}
				break;
			} else {				
				GameObject removeObj = listObj[1];														
				listObj.Remove(removeObj);						
				NGUITools.DestroyImmediate(removeObj);				
				blockNum--;
			}
		}
		
		GameManager.totalPage = blockNum;
		GameManager.nowPage = 1;
		
		Debug.LogWarning("listObj.Count_2 = " + listObj.Count);		
	}
		
	// 按下New block
	void NewBlock() {
		//移動物件截圖時要關閉
		if (toggle.value == true) {
			toggle.value = false;
		}
					
		// Leaves an empty single-block map, then resets scrolling, grid layout and panels so the
		// view shows that block.
		DeleteAllList();		
		scrollView.ResetPosition();
		grid.Reposition();
		panel.Refresh();
		
		//移動物件截圖時要開啟
		toggle.value = true;
		scrollBar.ForceUpdate();
		scrollBarPanel.Refresh();
	}
			
	// 按鈕delay時間重置
	void ButtonDelayReset() {
		buttonDelay = false;
	}

	// 按下Save json storage file
	void SaveJson() {
		if (buttonDelay) {
			return;
		}
		buttonDelay = true;
		Invoke("ButtonDelayReset", 1.0f);
		
		// Output is an array with one inner array per block, in listObj order, each element being
		// {name, x, y}. The int casts truncate toward zero, so a position of (12.7, -3.6) is
		// stored as 12 and -3.
		JSONObject mapJson = new JSONObject();
		
		//計算每一個block底下的物件，加入mapGson
		for (int i = 0; i < listObj.Count; i++) {
			GameObject objParent = listObj[i].transform.FindChild("Object").gameObject;
			JSONObject objJson = new JSONObject(JSONObject.Type.ARRAY);
			
			for (int j = 0; j < objParent.transform.childCount; j++) {					
				GameObject obj = objParent.transform.GetChild(j).gameObject;
				string name = obj.name;
				Vector2 tmpPos = obj.transform.localPosition;
				JSONObject pos = new JSONObject();
				pos.AddField("name", name);
				pos.AddField("x", (int)tmpPos.x);
				pos.AddField("y", (int)tmpPos.y);
				objJson.Add(pos);		
				Debug.LogWarning("name = " + name + ", pos = " + tmpPos);
			}
			// Empty blocks are written too, so on reload every block keeps its place.
			mapJson.Add(objJson);
		}
														
		//存檔
		GameUtil.SaveMapDataToFile(mapJson.ToString(), "MapData");						
		Debug.Log("json - " + mapJson.ToString());			
	}
	
	// 按下Load json storage file
	public void LoadJson() {
		if (buttonDelay) {
			return;
		}
		buttonDelay = true;
		Invoke("ButtonDelayReset", 1.0f);
		
		//移動物件截圖時要關閉
		if (toggle.value == true) {
			toggle.value = false;
		}

		// GameData is filled from the saved file first, because LoadBlock rebuilds the strip from
		// that data.
		LoadMapData(true);
		LoadBlock();
						
		scrollView.ResetPosition();
		panel.Refresh();
		
		//移動物件截圖時要開啟
		toggle.value = true;
	}

	/// <summary>
	/// In the editor, the main map comes from the single saved file. In the game, every fileName
	/// asset is appended in array order after Init. Either way, gate blocks and then bonus blocks
	/// are appended behind the main map blocks.
	/// </summary>
	public static void LoadMapData_Game() {
		if (GameManager.isMapEditor) {
			LoadMapData(true);
		} else {
			GameData.Instance.mapData.Init();
			for (int k = 0; k < fileName.Length; k++) {
				string json = GameUtil.LoadMapDataFromAsset(fileName[k]);
				JSONObject mapJson = new JSONObject(json);
				//每一個block
				for (int i = 0; i < mapJson.list.Count; i++) {					
					GameData.BlocktData blockData = new GameData.BlocktData();
					JSONObject blockJson = mapJson.list[i];
					//block裡的每個物件
					for (int j = 0; j < blockJson.list.Count; j++) {
						string name = blockJson[j]["name"].str;
						Vector3 pos = new Vector3((int)blockJson[j]["x"].ln, (int)blockJson[j]["y"].ln, 0);
						GameData.ObjectData objData = new GameData.ObjectData(name, pos);
						//塞到block data裡
						blockData.objectData.Add(objData);
					}
					//塞到mapdata裡
					GameData.Instance.mapData.blockData.Add(blockData);		
				}	
			}
			Debug.LogError("blockData.Count = " + GameData.Instance.mapData.blockData.Count);	
		}
										
		//計算gate和bonus總數 - begin
		GATE_BLOCK_START_NUM = GameData.Instance.mapData.blockData.Count;		

		// Sums blockNumberGate, 2 + 2 = 4; the number of gate blocks actually loaded comes from
		// the gate JSON files, not from this table.
		GATE_BLOCK_TOTAL_NUM = 0;
		for (int  i = 0; i < blockNumberGate.Length; i++) {
			GATE_BLOCK_TOTAL_NUM = GATE_BLOCK_TOTAL_NUM + blockNumberGate[i];
		}
		//計算gate和bonus總數 - end

		LoadGateData();

		//bonus的起始位置	
		BONUS_BLOCK_START_NUM = GameData.Instance.mapData.blockData.Count;		
		//bonus的總數
		BONUS_BLOCK_TOTAL_NUM = 0;
		for (int  i = 0; i < blockNumberBonus.Length; i++) {
			BONUS_BLOCK_TOTAL_NUM = BONUS_BLOCK_TOTAL_NUM + blockNumberBonus[i];
		}
		// Loaded last, after BONUS_BLOCK_START_NUM is taken, so the bonus blocks sit at the end of
		// the list.
		LoadBonusStageData();
	}

	/// <summary>
	/// Appends without calling Init, so it relies on LoadMapData_Game having already placed the
	/// main and gate blocks. Each file is a JSON array of blocks, and each block is an array of
	/// {name, x, y}.
	/// </summary>
	private static void LoadBonusStageData() {
		for (int k = 0; k < fileNameBonus.Length; k++) {
			string json = GameUtil.LoadMapDataFromAsset(fileNameBonus[k]);
			JSONObject mapJson = new JSONObject(json);
			//每一個block
			for (int i = 0; i < mapJson.list.Count; i++) {					
				GameData.BlocktData blockData = new GameData.BlocktData();
				JSONObject blockJson = mapJson.list[i];
				//block裡的每個物件
				for (int j = 0; j < blockJson.list.Count; j++) {
					string name = blockJson[j]["name"].str;
					Vector3 pos = new Vector3((int)blockJson[j]["x"].ln, (int)blockJson[j]["y"].ln, 0);
					GameData.ObjectData objData = new GameData.ObjectData(name, pos);
					//塞到block data裡
					blockData.objectData.Add(objData);
				}
				//塞到mapdata裡
				GameData.Instance.mapData.blockData.Add(blockData);		
			}	
		}				
	}

	/// <summary>
	/// Uses the same parsing as the bonus loader and also appends without Init, directly after the
	/// main map blocks.
	/// </summary>
	private static void LoadGateData() {
		for (int k = 0; k < fileNameGate.Length; k++) {
			string json = GameUtil.LoadMapDataFromAsset(fileNameGate[k]);
			JSONObject mapJson = new JSONObject(json);
			//每一個block
			for (int i = 0; i < mapJson.list.Count; i++) {					
				GameData.BlocktData blockData = new GameData.BlocktData();
				JSONObject blockJson = mapJson.list[i];
				//block裡的每個物件
				for (int j = 0; j < blockJson.list.Count; j++) {
					string name = blockJson[j]["name"].str;
					Vector3 pos = new Vector3((int)blockJson[j]["x"].ln, (int)blockJson[j]["y"].ln, 0);
					GameData.ObjectData objData = new GameData.ObjectData(name, pos);
					//塞到block data裡
					blockData.objectData.Add(objData);
				}
				//塞到mapdata裡
				GameData.Instance.mapData.blockData.Add(blockData);		
			}	
		}				
	}

	// 讀取MapData
	public static void LoadMapData(bool isFile) {
		// isFile true reads the editor's saved "MapData" file and false reads the "MapData" asset;
		// Init is called before any block is added.
		string json = "";
		if (isFile) {
			json = GameUtil.LoadMapDataFromFile("MapData");
		} else {
			json = GameUtil.LoadMapDataFromAsset("MapData");
		}
		GameData.Instance.mapData.Init();
		JSONObject mapJson = new JSONObject(json);
		//每一個block
		for (int i = 0; i < mapJson.list.Count; i++) {					
			GameData.BlocktData blockData = new GameData.BlocktData();
			JSONObject blockJson = mapJson.list[i];
			//block裡的每個物件
			for (int j = 0; j < blockJson.list.Count; j++) {
				string name = blockJson[j]["name"].str;
				Vector3 pos = new Vector3((int)blockJson[j]["x"].ln, (int)blockJson[j]["y"].ln, 0);
				GameData.ObjectData objData = new GameData.ObjectData(name, pos);
				//塞到block data裡
				blockData.objectData.Add(objData);
			}
			//塞到mapdata裡
			GameData.Instance.mapData.blockData.Add(blockData);		
		}	
		
		Debug.Log("json - " + json);
	}
		
	// 載入mapdata的block
	private void LoadBlock() {
		// Clears down to "Item 0" first, so block 0 is reused by name and later blocks come from
		// AddList as "Item 1", "Item 2" and so on, matching the data indices. If the data holds no
		// blocks, the strip stays as one empty block.
		DeleteAllList();
				
		for (int i = 0; i < GameData.Instance.mapData.blockData.Count; i++) {
			GameObject block;				
			if (i == 0) {	
				block = transform.FindChild("Item 0").gameObject;							
			} else {
				block = AddList();
			}
			for (int j = 0; j < GameData.Instance.mapData.blockData[i].objectData.Count; j++) {
				SpawnObject(block.transform.FindChild("Object"), GameData.Instance.mapData.blockData[i].objectData[j].spriteName, GameData.Instance.mapData.blockData[i].objectData[j].position);
			}
		}
	}
	
	// 建立物件
	private GameObject SpawnObject(Transform parentTrans, string name, Vector3 pos) {
		string prefabPath = "Prefab/MapEditor/";
		
		string objName = name;			
		// The editor swaps these three names for their "_mapeditor" prefabs, but obj.name is set
		// to the plain name below, so SaveJson still writes "Shield", "Booster" or "BonusStage".
		if (GameManager.isMapEditor) {
			if (objName == "Shield") {
				objName = "Shield_mapeditor";
			} else if (objName == "Booster") {
				objName = "Booster_mapeditor";
			} else if (objName == "BonusStage") {
				objName = "BonusStage_mapeditor";
			}
		}
		
		GameObject obj = Instantiate(Resources.Load(prefabPath + objName) as GameObject) as GameObject;
        obj.transform.parent = parentTrans;
        obj.transform.localPosition = pos;
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        obj.transform.localScale = Vector3.one;
		obj.name = name;
		// MouseManager treats objects with this tag as placed, draggable objects.
		obj.tag = "Background_Object";

		// 放大booster的box collider，鎖定node在booster邊緣時也會被定位
		BoxCollider objCol = obj.GetComponent<BoxCollider>();
        objCol.enabled = true;
        if (name == "Booster") {
			objCol.isTrigger = false;
			objCol.size = new Vector3(60f, 60f, 0f);
		}
		
		return obj;
	}	
	
	// 開始遊戲
	private void StartGame(GameObject obj) {
		// Only the object named "Sprite (start_clash)" clears isMapEditorNotClash; any other
		// object sets it. The "Bird" scene then loads.
		if (obj.name == "Sprite (start_clash)") {
			GameManager.isMapEditorNotClash = false;
		} else {
			GameManager.isMapEditorNotClash = true;
		}	
		Application.LoadLevel("Bird");
	}	
	
	// X軸座標左右反轉
	private void XCoordinateReverse() {
		for (int i = 0; i < listObj.Count; i++) {
			GameObject objParent = listObj[i].transform.FindChild("Object").gameObject;
			for (int j = 0; j < objParent.transform.childCount; j++) {					
				GameObject obj = objParent.transform.GetChild(j).gameObject;
				
				// Mirrors every placed object across its block's vertical axis: x 120 becomes
				// -120, while y and z stay unchanged.
				obj.transform.localPosition = new Vector3(-obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
			}
		}
	}		
}
