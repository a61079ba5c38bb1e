/*
 * Handles a drag-and-drop release: over an object with ExampleDragDropSurface it spawns its prefab
 * at the last touch point, optionally turned to face the hit surface, and destroys itself;
 * anywhere else the base release runs.
 */
using UnityEngine;

public class DragDropItem : UIDragDropItem
{
	public GameObject prefab;

	protected override void OnDragDropRelease(GameObject surface)
	{
		if (surface != null)
		{
			ExampleDragDropSurface dds = surface.GetComponent<ExampleDragDropSurface>();

			if (dds != null)
			{
				GameObject go = NGUITools.AddChild(dds.gameObject, prefab);
				go.transform.localScale = dds.transform.localScale;
				Transform ts = go.transform;
				ts.position = UICamera.lastWorldPosition;

				if (dds.rotatePlacedObject) ts.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);
				NGUITools.Destroy(gameObject);
				return;
			}
		}
		base.OnDragDropRelease(surface);
	}
}
