// Stand-in for the UI toolkit's UIDragDropItem: the draggable item whose release a subclass may handle.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour {
	// Default handling of a drop: the item stays where it was let go.
	protected virtual void OnDragDropRelease(GameObject surface) {
	}
}
