/*
 * Builds a grid by spawning line prefabs under the Vertical and Horizontal children found in
 * Awake, and rebuilds both sets whenever a progress bar calls ChangeGridPixel. Each rebuild first
 * destroys the lines tracked in the two lists, so the lists hold exactly the lines now shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawGrid : MonoBehaviour {

	public GameObject verticalPrefab;
	public GameObject horizontalPrefab;

	private GameObject verticalObj;
	private GameObject horizontalObj;

	public int gridPixels = 50;

	private List<GameObject> verticalGridList = new List<GameObject>();
	private List<GameObject> horizontalGridList = new List<GameObject>();

	void Awake ()
	{
		verticalObj = transform.FindChild("Vertical").gameObject;
		horizontalObj = transform.FindChild("Horizontal").gameObject;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnEnable ()
	{
	}

	void OnDisable () {
	}

	private void MakeVerticalGrid()
	{
		for( int i = 0; i < verticalGridList.Count; i++ ) {
			NGUITools.DestroyImmediate( verticalGridList[i] );
		}
		verticalGridList.Clear();

		int index = 0;
		
		while(true){
			// Lines sit twice gridPixels apart: with 50 they go at 0, 100, 200 and so on, and a
			// line at exactly SET_WIDTH is still drawn because only a larger position ends the
			// loop.
			int pos = index++ * (gridPixels * 2);
			if(pos > GameManager.SET_WIDTH){ // 2014.11.21 - test
				break;
			}
			GameObject tempObj = NGUITools.AddChild( verticalObj, verticalPrefab );
			tempObj.transform.localPosition = new Vector3 (pos, 0, 0);
			
			verticalGridList.Add( tempObj );
		}
	}
	
	private void MakeHorizontalGrid()
	{
		for( int i = 0; i < horizontalGridList.Count; i++ ) {
			NGUITools.DestroyImmediate( horizontalGridList[i] );
		}
		horizontalGridList.Clear();
		
		int index = 0;
		
		while(true){
			int pos = index++ * (gridPixels * 2);
			if(pos > GameManager.SET_HEIGHT){ // 2014.11.21 - test
				break;
			}
			GameObject tempObj = NGUITools.AddChild( horizontalObj, horizontalPrefab );
			tempObj.transform.localPosition = new Vector3 (0, pos, 0);
			
			horizontalGridList.Add( tempObj );
		}
	}

	/// <summary>
	/// The slider's 0 to 1 value maps to 0 to 100, so 0.25 gives 25 and a spacing of 50. A value of
	/// 1 or less removes the grid instead, which also keeps the spacing above zero so the build
	/// loops can end.
	/// </summary>
	public void ChangeGridPixel()
	{
		if (UIProgressBar.current != null) gridPixels = Mathf.RoundToInt(UIProgressBar.current.value * 100f);

		if(gridPixels > 1){
			MakeVerticalGrid();
			MakeHorizontalGrid();
		}else{
			DeleteGrid();
		}
	}

	private void DeleteGrid()
	{
		for( int i = 0; i < verticalGridList.Count; i++ ) {
			NGUITools.DestroyImmediate( verticalGridList[i] );
		}
		verticalGridList.Clear();
		
		for( int i = 0; i < horizontalGridList.Count; i++ ) {
			NGUITools.DestroyImmediate( horizontalGridList[i] );
		}
		horizontalGridList.Clear();
	}
}
