// The start's scenes: what the engine's scene files would hold, as far as no lookup in the code makes it. Path
// lookups and GetComponent make the rest; only the scripts that sit in a scene where no lookup reaches are
// attached here, and the fields the scene wires.
using System;
using System.Linq;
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
		Transform r = Root("UI Root");
		Camera cam = Attach<Camera>(r, "Camera");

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
		// The smog's and the magnet's trigger areas around the bird (BirdManager scales the smog).
		Area(r, "Root/Bird/Smog", 60f);
		Area(r, "Root/Bird/Magnetic", 150f);
		// The opponent's bird prefab (Lobby.CreateUserBird): its sprite as drawn and the animation's frame suffix.
		Transform multiBird = Prefab("Prefab/MultiBird").transform;
		Attach<UISprite>(multiBird, "Bird/Sprite (bird)").spriteName = SetBirdInfo.cureSpriteName[0];
		Attach<BirdMultiPlayer>(multiBird, "Bird/Sprite (bird)").nameSuffix = new[] { "01" };
		BoxCollider2D startLine = Attach<BoxCollider2D>(r, "Root/StartLine");
		startLine.tag = "Start_Line";
		startLine.isTrigger = true;
		startLine.size = new Vector2(20f, 640f);
		Thing<Human>("Human", "civilian_001");
		Thing<Hunter>("Hunter", "hunter_001");
		foreach (System.Reflection.FieldInfo f in typeof(GameProcessor).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(game, Resources.Load(f.Name, typeof(AudioClip)));

		r.gameObject.SetActive(true);
	}

	/// <summary>The palette's buttons: one a map object's prefab (Prefab/MapEditor/NAME), as the map files name them.</summary>
	public static readonly string[] paletteNames = {
		"Obstacle", "Coin", "Coin50", "Coin100", "Jewel", "Human", "Hunter", "Warning", "Shield", "Booster", "BonusStage"
	};

	/// <summary>The editor's own prefabs of three of them, which a loaded map places (MapEditorGrid.SpawnObject).</summary>
	static readonly string[] editorPrefabNames = { "Shield_mapeditor", "Booster_mapeditor", "BonusStage_mapeditor" };

	/// <summary>"MapEditor": the editor's root with the window panel, its block grid and the palette. The palette
	/// runs down the left edge (buttons tagged "Object", 50 apart from y 600); the window shows one block
	/// (1136 x 640 at 0.75) centred at (690, 320), the next blocks to its right.</summary>
	public static void BuildMapEditor() {
		Transform r = Root("UI Root (2D)_MapEditor");
		Camera cam = Attach<Camera>(r, "Camera");
		Attach<MapEditorScale>(r, "Palette");
		r.Find("Palette/Container - Left").localPosition = new Vector3(40f, 0f, 0f);
		for (int i = 0; i < paletteNames.Length; i++)
			Box(r, "Palette/Container - Left/Left Scroll View/Grid/" + paletteNames[i], "Object", 40f, 40f).localPosition = new Vector3(0f, 600f - 50f * i, 0f);
		Transform window = r.Find("Window Panel");
		window.localPosition = new Vector3(690f, 320f, 0f);
		window.localScale = new Vector3(0.75f, 0.75f, 1f);
		Attach<DrawGrid>(r, "Window Panel/Other/Grid");
		// The temp layer, which a dragged object follows, spans the whole screen.
		Box(r, "Window Panel/Other/Temp", "Background_Temp", 2f * Screen.width, 2f * Screen.height);
		// The block prefab: a block-sized collider and the Object layer its map objects go under.
		GameObject block = Prefab("Background");
		block.tag = "Background";
		block.GetComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 0f);
		block.transform.Find("Object");
		// The map objects' prefabs: a collider the size of a map object, which picks a placed object up again.
		foreach (string name in paletteNames.Concat(editorPrefabNames))
			Prefab("Prefab/MapEditor/" + name).GetComponent<BoxCollider>().size = new Vector3(40f, 40f, 0f);
		MapEditorGrid grid = Attach<MapEditorGrid>(r, "Window Panel/Scroll View/UIGrid");
		grid.backgroundPrefab = block;
		grid.GetComponent<UIGrid>().cellWidth = Screen.width;
		// The checkbox that holds the block panel still while objects are created or moved.
		Attach<UIScrollView>(r, "Window Panel/Scroll View").dragLock = Attach<UIToggle>(r, "Window Panel/Other/Control - Colored Checkbox");
		Attach<MouseManager>(r, "Window Panel").cam = cam;
		r.gameObject.SetActive(true);
	}

	/// <summary>An object of the scene with the tag and a collider of that size, which the editor's raycasts hit.</summary>
	static Transform Box(Transform root, string path, string tag, float width, float height) {
		Transform t = root.Find(path);
		t.tag = tag;
		t.GetComponent<BoxCollider>().size = new Vector3(width, height, 0f);
		return t;
	}

	/// <summary>A trigger circle of the radius on the object at the path.</summary>
	static void Area(Transform root, string path, float radius) {
		CircleCollider2D area = Attach<CircleCollider2D>(root, path);
		area.isTrigger = true;
		area.radius = radius;
	}

	/// <summary>A scene's root, inactive while it is built, so that its scripts wake together when it is activated.</summary>
	static Transform Root(string name) {
		GameObject root = new GameObject(name);
		root.SetActive(false);
		return root.transform;
	}

	/// <summary>A prefab of the scene's wiring: the blank placeholder of missing art.</summary>
	static GameObject Prefab(string name) {
		return Resources.Load(name) as GameObject;
	}

	/// <summary>What the physics host's "hit" brings for a tag whose script animates a sprite: the sprite and the
	/// script's frames, as the map's prefab holds them. Kept inactive so that it wakes below its parent.</summary>
	static void Thing<T>(string tag, string sprite) where T : SpriteAnimation {
		GameObject prefab = (GameObject)Resources.Load(tag, typeof(GameObject));
		if (prefab.GetComponents<T>().Length > 0) return;
		prefab.SetActive(false);
		prefab.AddComponent<UISprite>().spriteName = sprite;
		prefab.AddComponent<T>().nameSuffix = new[] { "01" };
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
