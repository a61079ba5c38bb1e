/*
 * Start looks up two wall objects under the child path "Layer0", records the x and y of their
 * local scales, then calls SetScalePos. A missing child makes FindChild return null, and reading
 * .gameObject then throws.
 */
using UnityEngine;

public class LayerScrollingSet : MonoBehaviour {

	private Vector2 wallUpScale;
	private Vector2 wallDownScale;
	// Use this for initialization
	void Start () {
		GameObject wallUpObj = transform.FindChild("Layer0/Wall (up)").gameObject;
		GameObject wallDownObj = transform.FindChild("Layer0/Wall (down)").gameObject;
		
		// The z component of each local scale is not kept.
		wallUpScale = new Vector2(wallUpObj.transform.localScale.x, wallUpObj.transform.localScale.y);	
		wallDownScale = new Vector2(wallDownObj.transform.localScale.x, wallDownObj.transform.localScale.y);
		
		SetScalePos();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void SetScalePos() {
	}
}
