/*
 * Turns left-mouse input into map editor edits by raycasting through every collider under the
 * cursor. Pressing a palette item (tag "Object") arms creation of that prefab. Pressing a placed
 * object ("Background_Object") over a block ("Background") moves it under the Temp transform,
 * which follows the cursor while dragging. On release, the new or moved object is parented to the
 * hit block's "Object" child, keeping the grab offset, and a moved object dropped off every block
 * is destroyed. A repeating ResetPage keeps the page label in step with the centered block.
 */
using UnityEngine;

public class MouseManager : MonoBehaviour {
	[HideInInspector]
	public ObjectInfo createObjInfo;	
	/// <summary>
	/// A pending creation: isFlag arms it, name is the prefab to load, and pos is the grab point in
	/// the palette item's local space.
	/// </summary>
	public struct ObjectInfo {	
		public bool isFlag;
		public string name;
		public GameObject obj;
		public Vector3 pos;
	}
		
	private const int FINGER_NUM = 12;	
	private const int LEFT_MOUSE = 0;	

	public Camera cam;

	private Ray touchRay;					//點擊位置所產生的射線
	private string createObjectName;
	private Vector2 createObjectPos;
	private bool isTouchObject;
	private bool isTouchBackground;
	private GameObject touchObjparent;
	private GameObject touchObj;
	private Vector2 touchObjPos;
	private Vector2 testBgObjPos;							//背景物件在temp的相對位置	
	private GameObject backgroundObj;
	private GameObject backgroundObjPos;
	private Vector2 screenHalf;
								
	private Transform tempTrans;	
	private UICenterOnChild bgCenter;
	private UIToggle toggle;
	private UILabel pageLabel;		
	private bool beforeToggle;								//按下鈕之前的型態
			
	/// <summary>
	/// Only slot 0 is used, for the mouse: fingerID 1 marks a press in progress and -1 marks it
	/// finished.
	/// </summary>
	public TouchInfo[] touchInfo = new TouchInfo[FINGER_NUM];
	private RaycastHit[] raycastHits;
	
	void Awake() {				
		screenHalf = new Vector2(Screen.width / 2, Screen.height / 2);
		tempTrans = GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Temp/Temp").transform;		
		bgCenter = GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Scroll View/UIGrid").transform.GetComponent<UICenterOnChild>();	
		toggle = GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Control - Colored Checkbox").transform.GetComponent<UIToggle>();
		pageLabel =  GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Page/UILabel").transform.GetComponent<UILabel>();
		
		// MapEditorGrid reads this flag to choose the saved-file loader and the "_mapeditor"
		// prefabs.
		GameManager.isMapEditor = true;		
	}
	
	void Start() {
		Debug.LogError("ReScale.gameScale = " + ReScale.gameScale);
		Debug.LogError("(1 / ReScale.gameScale) = " + (1 / ReScale.gameScale));
		
		Debug.LogError("Application.persistentDataPath = " + Application.persistentDataPath);
		GameObject.Find("UI Root (2D)_MapEditor/Window Panel/Other/Label (save_folder)").GetComponent<UILabel>().text = "Save Folder - " + GameUtil.GetMapDataFilder();
		// ResetPage first runs after one second, then every half second.
		InvokeRepeating ("ResetPage", 1, 0.5f);
	}
	
	void Update() {		
		MouseInput();
	}
	
	// 重新計算目前頁數
	void ResetPage() {
		//背景圖片在移動的時候，更新panel
		if (toggle.value == true) {
			// Takes the digits after the five-character "Item " prefix, so a centered block named
			// "Item 3" shows page 4.
			GameManager.nowPage = int.Parse(bgCenter.centeredObject.name.Substring(5)) + 1;
		}
		pageLabel.text = GameManager.nowPage.ToString() + " / " + GameManager.totalPage;
	}
	
	// 滑鼠控制
	private void MouseInput() {
		TouchState state = TouchState.Nothing;
		
		// A press clears the previous gesture's creation and drag flags before the new raycasts
		// decide them.
		if (Input.GetMouseButtonDown(LEFT_MOUSE)) {										
			state = TouchState.Began;
			touchInfo[0].fingerID = 1;
			createObjInfo.isFlag = false;
			isTouchObject = false;
			isTouchBackground = false;
		} else if (Input.GetMouseButton(LEFT_MOUSE)) {
			state = TouchState.Move;
		} else if (Input.GetMouseButtonUp(LEFT_MOUSE)) {
			state = TouchState.End;
		}
			
		if (state == TouchState.Nothing) {
			return;
		}
						
		Vector2 tPos = Input.mousePosition;
		touchInfo[0].state = state;
									
		if (touchInfo[0].fingerID != -1) {	
			touchRay = cam.ScreenPointToRay(tPos);																				
			// RaycastAll returns hits in no guaranteed order, which is why Began collects flags
			// across all hits and acts only on the last one.
			raycastHits = Physics.RaycastAll(touchRay, GameManager.SET_RAYCAST_DISTANCE);
				
			switch(state) {
			case TouchState.Began:
				bool isBottomBtn = false;
				for (int i = 0; i < raycastHits.Length; i++) {
					if (raycastHits[i].collider.tag == "Object") {
						createObjInfo.isFlag = true;						
						createObjInfo.name = raycastHits[i].collider.name;						
						createObjInfo.pos = raycastHits[i].collider.transform.InverseTransformPoint(raycastHits[i].point);
						isBottomBtn = true;
						Debug.LogWarning("Create obj name = " + createObjInfo.name);
					}
					if (raycastHits[i].collider.tag == "Background_Object") {
						isTouchObject = true;
						touchObj = raycastHits[i].collider.gameObject;
						touchObjPos = raycastHits[i].collider.transform.InverseTransformPoint(raycastHits[i].point);
						Debug.Log("touchObj.name = " + touchObj.name);
						Debug.LogError("touchObjPos = " + touchObjPos);
					} 
					
					if (raycastHits[i].collider.tag == "Background") {
						isTouchBackground = true;
					}
					//最後計算運行函數	
					if (i == raycastHits.Length - 1) {						
						//從背景物件身上移動的時候，取消掉array所選取的物件資訊
						if (isBottomBtn) {
							isTouchObject = false;
						}						
						// The object is detached into Temp at Temp's origin; the Move case then
						// offsets Temp by the grab point so the object stays under the cursor.
						if (isTouchObject && isTouchBackground) {
							touchObjparent = touchObj.transform.parent.gameObject;
							touchObj.transform.parent = tempTrans;
							touchObj.transform.localPosition = GetTempVector3(0, 0, 0);
							Debug.LogWarning("touchObjPos = " + touchObjPos);
							
							ResetSprite(touchObj);
						}						
					}
				}
				break;
					
			case TouchState.Move:
				//拉到background obj時，關閉panel滑動功能
				if (createObjInfo.isFlag == true) {
					beforeToggle = toggle.value;
					if (toggle.value == false) {
						toggle.value = true;
					}
				}
												
				//拉到temp background時
				for (int i = 0; i < raycastHits.Length; i++) {												
					if (raycastHits[i].collider.tag == "Background_Temp") {						
						if (isTouchObject && isTouchBackground) {
							Vector2 tmpTouchPos = raycastHits[i].collider.transform.InverseTransformPoint(raycastHits[i].point);			
							// Subtracting the grab point keeps the same spot of the object under
							// the cursor: an object grabbed at (10, -5) with the cursor at (200,
							// 100) puts Temp at (190, 105).
							tempTrans.localPosition = new Vector3(tmpTouchPos.x - touchObjPos.x, tmpTouchPos.y - touchObjPos.y, 0);
						}
					}
				}
				break;
				
			case TouchState.End:				
				bool objEnd = true;
				for (int i = 0; i < raycastHits.Length; i++) {
					if (raycastHits[i].collider.tag == "Background") {					
						if (toggle.value == false) {
							// When the toggle is off, the page follows the block released on,
							// using the same "Item N" name parsing as ResetPage.
							GameManager.nowPage = int.Parse(raycastHits[i].collider.name.Substring(5)) + 1;
						}
						
						Debug.LogWarning("End 1 - createObjectName = " + createObjectName);	
						//放開時，做createobject的動作
						if (createObjInfo.isFlag && (raycastHits[i].collider.gameObject == bgCenter.centeredObject)) {					
							//滑鼠點擊點的座標
							Vector2 pos = raycastHits[i].collider.transform.InverseTransformPoint(raycastHits[i].point);	
							//滑鼠座標扣掉拖曳或點擊物件當時的中心座標，就是新的座標點
							GameObject child = SpawnObject(createObjInfo.name, raycastHits[i].collider.gameObject.transform.FindChild("Object").gameObject, new Vector2(pos.x - createObjInfo.pos.x, pos.y - createObjInfo.pos.y));
							ResetSprite(child);
							Debug.LogWarning("Create End");
						}
						
						if (isTouchObject && isTouchBackground) {							
							//回復原背景小圖之父gameobject
							touchObj.transform.parent = raycastHits[i].collider.gameObject.transform.FindChild("Object").transform;
							//計算point與touchObjPos的差值，再放到position上，point - (mousePoint - localPosition)
							Vector2 tmpTouchPos = raycastHits[i].collider.transform.InverseTransformPoint(raycastHits[i].point);			
							touchObj.transform.localPosition = new Vector3(tmpTouchPos.x - touchObjPos.x, tmpTouchPos.y - touchObjPos.y, 0);
							
							ResetSprite(touchObj);	
							// objEnd false marks that a block took the object, so it is not
							// destroyed below.
							objEnd = false;
						}				
					}
				}
								
				//最後判斷零時物件的運作
				// A dragged object dropped where no Background is hit is destroyed; this
				// is how objects are deleted.
				if (isTouchObject && isTouchBackground && objEnd) {
					DestroyImmediate(touchObj);
				}
				// Ends the gesture; the next press sets fingerID back to 1.
				touchInfo[0].fingerID = -1;					
				break;
			}
		}
	}
	
	/// <summary>
	/// Turning each sprite off and then on makes it run its disable and enable steps again after it
	/// is created or moved to a new parent.
	/// </summary>
	private void ResetSprite(GameObject obj) {
		UISprite[] sprite = obj.transform.GetComponentsInChildren<UISprite>();
		for (int i = 0, imax = sprite.Length; i < imax; ++i) {
			sprite[i].enabled = false;
			sprite[i].enabled = true;
			Debug.Log("name = " + sprite[i].spriteName);
		}
	}	
	
	// 建立物件
	private GameObject SpawnObject(string name, GameObject parentObj, Vector2 pos) {
		string prefabPath = "Prefab/MapEditor/";
		GameObject obj = Instantiate(Resources.Load(prefabPath + name) as GameObject) as GameObject;
        obj.transform.parent = parentObj.transform;
        obj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 3, 0));
        obj.transform.localScale = Vector3.one;
		obj.name = name;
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

	
	// 滑鼠測試用
	void OnMouseOver() {
		Debug.Log("mouse over");
	}

	void OnMouseDown() {
		Debug.Log("mouse down");
	}
		
	/// <summary>
	/// Writes into one shared field and returns it by value, so each caller gets its own copy.
	/// </summary>
	private Vector3 GetTempVector3(float x, float y, float z) {
		tempVector3.x = x;
		tempVector3.y = y;
		tempVector3.z = z;
		return tempVector3;
	}
	
	/// <summary>
	/// Returns the Vector2 as a Vector3 with z set to 0, through Unity's implicit conversion.
	/// </summary>
	private Vector3 GetTempVector2(float x, float y) {
		tempVector2.x = x;
		tempVector2.y = y;
		return tempVector2;
	}
		
	private Vector3 tempVector3 = Vector3.zero;
	private Vector2 tempVector2 = Vector2.zero;    
}
