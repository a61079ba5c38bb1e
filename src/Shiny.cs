using UnityEngine;

/// <summary>
/// The sparkle shown when a coin is taken. liveCnt counts the sparkles now showing (Bird spawns a
/// new one only while fewer than two are live); each goes back to its pool after a short life.
/// </summary>
public class Shiny : MonoBehaviour {
	public static int liveCnt;

	private const float LIFE_TIME = 0.5f;

	private PrefabSpawner prefabSpawner;
	private bool isLive;
	private float liveTime;

	void Start() {
		// Pooled sparkles sit under the spawner's object; one made outside a pool has no parent.
		if (transform.parent != null) {
			prefabSpawner = transform.parent.GetComponent<PrefabSpawner>();
		}
	}

	void OnEnable() {
		if (!isLive) {
			isLive = true;
			liveCnt++;
		}
		liveTime = 0.0f;
	}

	void OnDisable() {
		EndLive();
	}

	void OnDestroy() {
		EndLive();
	}

	void Update() {
		// The sparkle waits while the game is paused, as the smog particles do.
		if (GameManager.gamePlayState == GamePlayState.Pause) {
			return;
		}

		liveTime += Time.deltaTime;
		if (liveTime >= LIFE_TIME) {
			if (prefabSpawner != null) {
				prefabSpawner.DestroyObject(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
	}

	private void EndLive() {
		if (isLive) {
			isLive = false;
			liveCnt--;
		}
	}
}
