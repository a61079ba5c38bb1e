using UnityEngine;

/// <summary>
/// Base of the game's one-per-game managers. instance finds the one in the scene, or makes a
/// GameObject named after T with a T on it, and keeps it across scene loads.
/// </summary>
public class Immortal<T> : MonoBehaviour where T : MonoBehaviour {
	// One cache per T; the engine's == sees a destroyed object as null, so it is found or made again.
	private static T s_Instance = null;

	public static T instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(T)) as T;
				if (s_Instance == null) {
					GameObject obj = new GameObject(typeof(T).ToString());
					s_Instance = obj.AddComponent(typeof(T)) as T;
				}
				DontDestroyOnLoad(s_Instance.gameObject);
			}
			return s_Instance;
		}
	}
}
