using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// PrefabSpawner
public class PrefabSpawner : MonoBehaviour
{
	/// <summary>
	/// One pool per prefab; objects are reused by toggling active state rather than destroyed.
	/// </summary>
	[System.Serializable]
	public class ObjectCache // prefab per object cache holder
	{
		public GameObject prefab; // prefab to spawn instances of
		public int cacheSize; // initial load size for instance cache
		[HideInInspector]
		public bool isAdd;

		[HideInInspector]
		public List<GameObject>	objects = new List<GameObject>(); // instance cache
		private int cacheIndex = 0; // index tracker
		private GameObject rootObj; // root object reference to add children to
		
		/// <summary>
		/// Must run before the first Spawn, since Spawn uses the activeCachedObjects table that the
		/// outer Initialize creates.
		/// </summary>
		public void Initialize(GameObject rootObj) // create blank object instances
		{
			this.rootObj = rootObj;
			isAdd = false;
			for(int i=0;i<cacheSize;i++)
			{
				InitAddObject();
			}
		}

		public void InitAddObject()
		{
			GameObject newobj = Instantiate( prefab ) as GameObject;
			newobj.SetActiveRecursively(false); // disable game object
			// The suffix is the list count before the add, so names run 0, 1, 2 with no gaps while
			// the list only grows.
			newobj.name = newobj.name + "-" + objects.Count; // rename game object per index
			newobj.transform.parent = rootObj.transform; // make child of RoomObj transform (within spawner object)
			newobj.transform.localScale = new Vector3(1f, 1f, 1f);
			objects.Add(newobj); // add to cache
		}

		/// <summary>
		/// Scans at most one full lap from the saved index and returns the first inactive object;
		/// an empty list or a full lap of active objects makes the pool grow by one.
		/// </summary>
		public GameObject GetNextObjectInCache()
		{
			GameObject cachedObject = null;
			
			// store GameObject at the current object index
			// loop through cache size
			for(int i=0;i<objects.Count;i++)
			{
				// grab next object in cache using index in a circular fashion
				cachedObject = objects[cacheIndex];
				
				// increase circular cache index
				cacheIndex = (cacheIndex + 1) % objects.Count; 
				
				// if current object is NOT active break out of loop and return object
				if(!cachedObject.active)
				break; // load is not active break out of loop
			}

			// if every object was active in the cache... we need to just make objects.
			if(cachedObject == null || cachedObject.active)
			{
				// The pool only grows here and never shrinks, except in DestroyInMemoryAllObject.
				InitAddObject();

				cachedObject = objects[objects.Count-1];

				// Restarting at 0 lets the next scan sweep the whole list, including the object
				// just added.
				cacheIndex = 0;

				// Tells Spawn that this object is new, so it has to be registered in
				// activeCachedObjects.
				isAdd = true;
			}


			// return the next non active object or cycle to the start
			return cachedObject;
		}
	}

	
	public ObjectCache[] caches; // caches

	private Hashtable activeCachedObjects; // caches
	
	[HideInInspector]
	public GameObject rootObj; // RoomObj transform that holds instanced objects in Hierarchy
	
	
	// Use this for initialization on startup
	void Awake () 
	{
		
	}
	
	void Start()
	{

	}

	void OnEnable()
	{
		// Every enable returns all pooled objects to the inactive state, so nothing spawned before
		// a disable survives it.
		DestroyObjectAll();
	}
	
	void OnDisable() // deinitialize
	{

	}
	
	/// <summary>
	/// The table capacity is only the total initial size; objects added later still get added by
	/// Spawn.
	/// </summary>
	public void Initialize() 
	{
		int cacheSum = 0;

		rootObj = gameObject; // cache transform to RoomObj ( parent to objects to spawn )
		
		// loop through all caches...
		for(int i=0;i<caches.Length;i++)
		{
			caches[i].Initialize(rootObj); // initialize individual caches
			cacheSum += caches[i].cacheSize;
		}

		activeCachedObjects = new Hashtable( cacheSum );
	}
	
	public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) // spawn object from cache
	{
		// first check if our parameter prefab is a registered cachable object - ie. existing ObjectCache cache contains prefab reference
		ObjectCache myCache = null;
		for(int i=0;i<caches.Length;i++)
		{
			// Matched by reference, so a different prefab asset with the same content is not
			// pooled.
			if(caches[i].prefab == prefab)
			{
				myCache = caches[i];
				break;
			}
		}
		
		// we have no cache, object wasn't found as a registered prefab, return a simple Instantiated copy of prefab
		if( myCache == null )
		{
			// Objects that are not pooled come back in world space, while pooled ones below get
			// local position and rotation under rootObj.
			return Instantiate( prefab, position, rotation ) as GameObject;
		}
		else
		{
			// otherwise, return next cached object
			GameObject obj = myCache.GetNextObjectInCache();

			if( myCache.isAdd )
			{
				myCache.isAdd = false;
				// Add throws on a duplicate key, so this runs only for an object that was just
				// created.
				activeCachedObjects.Add(obj, true);
			}

			obj.transform.localPosition = position;
			obj.transform.localRotation = rotation;
			
			obj.SetActiveRecursively(true); // ...it must be reset to active state
	
			// Marks the object as in use; DestroyObject relies on this key being present to return
			// it to the pool.
			activeCachedObjects[obj] = true;

			return obj;
		}
			

	}

	// free a spawned through cache obj
	public void DestroyObject( GameObject objectToDestroy )
	{
		// object null
		if(objectToDestroy == null)
			return; // stop!
		
		// object not registered in any cache...
		if( activeCachedObjects.ContainsKey(objectToDestroy) == false )
		{
			// Not in the table means not pooled, so it is really destroyed.
			Destroy( objectToDestroy ); // ...we should just call Destroy()
		}
		else
		{
			objectToDestroy.SetActiveRecursively(false); // disable object... 

			activeCachedObjects[objectToDestroy] = false; // index to decativate.
		}
	}

	public void DestroyObjectAll()
	{
		for(int c = 0 ; c < caches.Length ; c++)
		{
			if(caches[c] != null)
			{
				for(int i=0; i<caches[c].objects.Count ; i++)
				{
					// activeSelf ignores the parent's state, so this works even while the spawner
					// itself is inactive.
					if( caches[c].objects[i].activeSelf )
					{
						caches[c].objects[i].SetActiveRecursively(false);
						activeCachedObjects[caches[c].objects[i]] = false;
					}
				}
			}
		}


	}

	/// <summary>
	/// Empties the pools for good; Spawn then grows each pool again one object at a time.
	/// </summary>
	public void DestroyInMemoryAllObject()
	{
		for(int c = 0 ; c < caches.Length ; c++)
		{
			if(caches[c] != null)
			{
				for(int i=0; i<caches[c].objects.Count ; i++)
				{
					Destroy( caches[c].objects[i] );
				}

				caches[c].objects.Clear();
			}
		}

		activeCachedObjects.Clear();
	}
}
