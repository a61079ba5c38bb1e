// Stand-in for the UI toolkit's UICamera: keeps where the last touch hit the scene.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static RaycastHit lastHit;
	public static Vector3 lastWorldPosition = Vector3.zero;
}
