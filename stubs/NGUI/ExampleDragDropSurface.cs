// Stand-in for the UI toolkit's example drop surface: marks an object as a place to drop items on.
using UnityEngine;

public class ExampleDragDropSurface : MonoBehaviour {
	public bool rotatePlacedObject;
}
