/*
 * Tracks touches in a fixed pool of 12 TouchInfo slots. Each frame Update runs TouchInput, which
 * gives every new touch the first slot whose state is Nothing and finds later phases by matching
 * fingerID. It records positions and state, passes the slot by reference to the virtual
 * TouchProcess for subclasses, and frees the slot once the touch has ended. MouseInput drives slot
 * 0 from the left mouse button in the same way.
 */
using UnityEngine;

public struct TouchInfo
{
	public TouchState state;
	public Vector2 beganPosition;	// 드래그 때문에 항상 무브로 들어와서 비교를 해준다.
	public Vector2 movePosition;	// 비교에 사용할 찍은 포지션.
	public float beganTime;
	public float moveTime;
	public float endTime;
	public float beforeTime;	// 시작 포지선 누르던 시간.
	public int beganInputPosition;
	public int moveInputPosition;
	public int fingerID;
	public int selectCube;
	
	/// <summary>
	/// Frees a slot: state Nothing and fingerID -1 mark it unused. Positions are not cleared and
	/// are overwritten on the next use.
	/// </summary>
	public void Initialize()
	{
		state = TouchState.Nothing;
		beganTime = -1f;
		moveTime = 0f;
		endTime = 0f;
		beforeTime = 0f;
		beganInputPosition = 0;
		moveInputPosition = 0;
		fingerID = -1;
		selectCube = -1;
	}
}
 
public class TouchManager : MonoBehaviour {
	/// <summary>
	/// 핑거 갯수.
	/// </summary>
	const int FINGER_NUM = 12;
	const int LEFT_MOUSE = 0;
	
	public TouchInfo[] touchInfo = new TouchInfo[FINGER_NUM];
	
	void Awake() {

	}
	
	void Start() {
		for(int i_touch = 0; i_touch < touchInfo.Length; i_touch++)
			touchInfo[i_touch].Initialize();
	}
	
 	void Update() {
		TouchInput();
	}
	
	void MouseInput()
	{
		TouchState mouseState = TouchState.Nothing;
		if (Input.GetMouseButtonDown(LEFT_MOUSE))			
			mouseState = TouchState.Began;
		else if (Input.GetMouseButton(LEFT_MOUSE))
			mouseState = TouchState.Move;
		else if (Input.GetMouseButtonUp(LEFT_MOUSE))
			mouseState = TouchState.End;
		
		if (mouseState == TouchState.Nothing)
			return;

		Vector2 tempPosition = Input.mousePosition;

		touchInfo[0].state = mouseState;
		switch (mouseState)
		{
		case TouchState.Began:
			// Giving fingerID a value other than -1 lets the slot pass the check before
			// TouchProcess. The mouse slot is not reset on End here.
			touchInfo[0].fingerID = LEFT_MOUSE + 1;	// 다른 것과 겹치지 않으려면,,,,
			touchInfo[0].beganPosition = tempPosition;
			break;
		case TouchState.Move:
		case TouchState.End:
			touchInfo[0].movePosition = tempPosition;
			break;
		}
		
		if (touchInfo[0].fingerID != -1)
			TouchProcess(tempPosition, 0, ref touchInfo[0]);
	}
	
	void TouchInput()
	{
		int touchCount = Input.touchCount;
		// With no touches there is nothing to update; ended slots were already freed on the frame
		// they ended.
		if (touchCount == 0)
			return;

		for (int i_touch = 0; i_touch < touchCount; i_touch++)
		{
			Touch touch = Input.GetTouch(i_touch);
			Vector2 tempPosition = touch.position;
			
			int _touchInfoIndex = -1;
			
			// touch began의 경우엔 fingerID는 아직 시작된 값이 아니므로 slope를 선택한다.
			if (touch.phase == TouchPhase.Began)
			{
				for (int i_finger = 0; i_finger < touchInfo.Length; i_finger++)
				{
					// If all 12 slots are busy, a 13th finger gets no slot, and its later phases
					// find no matching fingerID, so it is ignored until it lifts.
					if (touchInfo[i_finger].state == TouchState.Nothing)
					{
						touchInfo[i_finger].state = TouchState.Began;
						_touchInfoIndex = i_finger;
						break;
					}
				}
			}
			else
			{
				for (int i_finger = 0; i_finger < touchInfo.Length; i_finger++)
				{
					if (touchInfo[i_finger].fingerID == touch.fingerId)
					{
						_touchInfoIndex = i_finger;
						break;
					}
				}
			}
			
			if (_touchInfoIndex >= 0)
			{
				switch (touch.phase)
				{
				case TouchPhase.Began:
					touchInfo[_touchInfoIndex].fingerID = touch.fingerId;
					touchInfo[_touchInfoIndex].state = TouchState.Began;
					touchInfo[_touchInfoIndex].beganPosition = tempPosition;
					break;
				case TouchPhase.Moved:
				// Stationary counts as Move, so movePosition is refreshed on every held frame.
				case TouchPhase.Stationary:
					touchInfo[_touchInfoIndex].state = TouchState.Move;
					touchInfo[_touchInfoIndex].movePosition = tempPosition;
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					touchInfo[_touchInfoIndex].state = TouchState.End;
					touchInfo[_touchInfoIndex].movePosition = tempPosition;
					break;
				}
				
				// TouchProcess sees the End state first, and only then is the slot freed for the
				// next Began.
				if (touchInfo[_touchInfoIndex].fingerID != -1)
				{
					TouchProcess(tempPosition, _touchInfoIndex, ref touchInfo[_touchInfoIndex]);
					
					// end 상태 초기화해 줍니다.
					if (touchInfo[_touchInfoIndex].state == TouchState.End)
						touchInfo[_touchInfoIndex].Initialize();
				}
			}
		}
	}
	
	/// <summary>
	/// Hook for subclasses. The slot is passed by ref, so changes such as selectCube are written
	/// straight into the array, and the Vector2 position arrives widened to a Vector3 with z 0.
	/// </summary>
	protected virtual void TouchProcess(Vector3 touchPosition, int touchInfoIndex, ref TouchInfo touchInfo) {}
}
