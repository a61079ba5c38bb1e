// The start's scenes: what the engine's scene files would hold, as far as no lookup in the code makes it. Path
// lookups and GetComponent make the rest; only the scripts that sit in a scene where no lookup reaches are
// attached here, and the fields the scene wires.
using System;
using UnityEngine;

public static class Scenes
{
	static GameServer server;

	/// <summary>Launches the game server stand-in (unless GAME_SERVER_URL points elsewhere) and registers the scenes.</summary>
	public static void Setup() {
		if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null) {
			server = new GameServer();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		}
		Host.RegisterScene("Bird", BuildBird);
		Host.RegisterScene("MapEditor", BuildMapEditor);
	}

	public static void Shutdown() {
		if (server != null) server.Stop();
	}

	/// <summary>"Bird": UI Root with the UI (UIManager) and Root (GameProcessor, ObjectManager, GameTouch).</summary>
	public static void BuildBird() {
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.SetActive(false);
		Transform r = uiRoot.transform;
		Camera cam = Attach<Camera>(r, "Camera");
		cam.tag = "MainCamera";

		Attach<UIManager>(r, "UI");
		Attach<Gameover>(r, "UI/Gameover");
		Attach<Pause>(r, "UI/Pause");
		Attach<Result>(r, "UI/Result");
		Attach<InGame>(r, "UI/InGame");
		Attach<Quest>(r, "UI/Quest");
		Attach<QuestGrid>(r, "UI/Quest/Scroll/Scroll View/UIGrid").questItemPrefab = Prefab("QuestItem");
		Attach<BirdKindGrid>(r, "UI/SelectBird/Scroll/Scroll View/UIGrid");

		GameProcessor game = Attach<GameProcessor>(r, "Root");
		game.googleAnalytics = Attach<GoogleAnalyticsV3>(r, "GAv3");
		Attach<ObjectManager>(r, "Root");
		Attach<GameTouch>(r, "Root").cam = cam;
		Attach<UISprite>(r, "Root/Bird/Sprite (bird)").spriteName = SetBirdInfo.cureSpriteName[0];
		Bird bird = Attach<Bird>(r, "Root/Bird/Sprite (bird)");
		bird.nameSuffix = new[] { "01" };
		bird.coinShinyPrefabObj = Pool(r, "Root/Bird/CoinShiny", "CoinShiny", 2);
		BirdManager birdManager = Attach<BirdManager>(r, "Root/Bird");
		birdManager.coinRewardPrefabObj = Pool(r, "Root/Bird/CoinReward", "CoinReward", 5);
		birdManager.warningPrefabObj = Pool(r, "Root/Warning", "Warning", 3);
		Attach<BirdSmog>(r, "Root/BirdSmoke").prefabObj = Pool(r, "Root/BirdSmoke", "BirdSmog", 10);
		Attach<Magnetic>(r, "Root/Bird/Magnetic");
		foreach (System.Reflection.FieldInfo f in typeof(GameProcessor).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(game, Resources.Load(f.Name, typeof(AudioClip)));

		uiRoot.SetActive(true);
	}

	/// <summary>"MapEditor": the editor's root with the window panel, its block grid and the palette.</summary>
	public static void BuildMapEditor() {
		GameObject editorRoot = new GameObject("UI Root (2D)_MapEditor");
		editorRoot.SetActive(false);
		Transform r = editorRoot.transform;
		Camera cam = Attach<Camera>(r, "Camera");
		cam.tag = "MainCamera";
		Attach<MapEditorScale>(r, "Palette");
		Attach<DrawGrid>(r, "Window Panel/Other/Grid");
		Attach<MapEditorGrid>(r, "Window Panel/Scroll View/UIGrid").backgroundPrefab = Prefab("Background");
		Attach<MouseManager>(r, "Window Panel").cam = cam;
		editorRoot.SetActive(true);
	}

	/// <summary>A prefab of the scene's wiring: the blank placeholder of missing art.</summary>
	static GameObject Prefab(string name) {
		return Resources.Load(name) as GameObject;
	}

	/// <summary>A PrefabSpawner at the path whose one cache holds the named prefab; gives the prefab.</summary>
	static GameObject Pool(Transform root, string path, string prefab, int size) {
		PrefabSpawner spawner = Attach<PrefabSpawner>(root, path);
		spawner.caches = new[] { new PrefabSpawner.ObjectCache { prefab = Prefab(prefab), cacheSize = size } };
		return spawner.caches[0].prefab;
	}

	static T Attach<T>(Transform root, string path) where T : Component {
		return root.Find(path).GetComponent<T>();
	}
}
