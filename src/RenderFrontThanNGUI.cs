/*
 * Once at start, sets the render queue of this object's renderer and of its direct children's
 * renderers; grandchildren are untouched.
 */
using UnityEngine;

public class RenderFrontThanNGUI : MonoBehaviour
{

	public int _RenderQueue = 3002;
	// Use this for initialization
	void Start ()
	{
		if (renderer != null) {
			renderer.material.renderQueue = _RenderQueue;
		}

		Transform myTransform = transform;
		for (int i = 0; i < myTransform.childCount; i++) {
			Renderer childRenderer = myTransform.GetChild (i).gameObject.renderer;
			if (childRenderer != null) {
				childRenderer.material.renderQueue = _RenderQueue;
			}
		}

		// Disabling itself makes the work one-shot.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
