using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The map editor (job 17) and the item XML tables (job 19). In the editor scene the palette buttons run down
/// the left edge (Scenes.paletteNames, 50 apart from y 600: Obstacle at 600, Coin at 550) and the window shows
/// block 0 at 0.75 around (690, 320): block point (x, y) is on screen at (690 + 0.75x, 320 + 0.75y).
/// </summary>
public class MapEditorTests
{
	const string Grid = "\"UI Root (2D)_MapEditor/Window Panel/Scroll View/UIGrid\"";
	const string Blocks = "UI Root (2D)_MapEditor/Window Panel/Scroll View/UIGrid";

	static string MapFile { get { return Path.Combine(Play.SaveDir, "MapData", "MapData.json"); } }

	static string Drag(int x1, int y1, int x2, int y2) {
		return "press " + x1 + " " + y1 + "\nmove " + x2 + " " + y2 + "\nrelease " + x2 + " " + y2 + "\n";
	}

	static string[] Children(string path) {
		return Play.Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();
	}

	static void ToEditor() {
		Play.ToTitle();
		Play.Run("click \"UI Root/Root\" GoMapEditor\nwait 2");
	}

	[Fact]
	public void PaletteDragMakesABlockThatIsSavedAndPlayed() {
		ToEditor();
		Play.Run(Drag(40, 550, 840, 410) + "click " + Grid + " SaveJson");
		Assert.Equal("[[{\"name\":\"Coin\",\"x\":200,\"y\":120}]]", File.ReadAllText(MapFile));

		Play.Run("click " + Grid + " StartGame \"UI Root (2D)_MapEditor/Window Panel/Other/Sprite (start_clash)\"\nwait 5");
		Play.ToRun();
		Assert.Equal(GamePlayState.Play, GameManager.gamePlayState);
		Transform coin = Play.Find("UI Root/Root/Obstacle/Group0").transform.Cast<Transform>().Single(t => t.name == "Coin");
		Assert.Equal(new Vector3(200, 120, 0), coin.localPosition);
		// a hunter comes out in a game played from the editor
		Play.Run("hit Hunter");
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlacedObjectsMoveAndAreDeletedWhenDroppedOffTheBlocks() {
		ToEditor();
		Play.Run(Drag(40, 550, 840, 410) + Drag(40, 600, 600, 305));	// Coin at (200, 120), Obstacle at (-120, -20)
		// the coin is picked up off its centre, where it is held while it moves
		Play.Run(Drag(846, 416, 696, 326) + Drag(600, 305, 150, 20) + "click " + Grid + " SaveJson");
		Assert.Equal("[[{\"name\":\"Coin\",\"x\":0,\"y\":0}]]", File.ReadAllText(MapFile));
		Assert.Equal(new[] { "Coin" }, Children(Blocks + "/Item 0/Object"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ADragOnTheBlocksTurnsThePageWhileTheCheckboxIsOff() {
		ToEditor();
		Directory.CreateDirectory(Path.GetDirectoryName(MapFile));
		File.WriteAllText(MapFile, "[[{\"name\":\"Coin\",\"x\":100,\"y\":50}],[{\"name\":\"Shield\",\"x\":300,\"y\":-20}]]");
		Play.Run("click " + Grid + " LoadJson\nwait 1.1");

		// Loading checks the box, which holds the blocks: pulling in the next block's edge (right of the window) does nothing.
		Play.Run(Drag(1126, 320, 500, 320) + "wait 1");
		Assert.Equal("2 / 2", Play.Label("UI Root (2D)_MapEditor/Window Panel/Other/Page/UILabel"));
		Play.Run("click \"UI Root (2D)_MapEditor/Window Panel/Other/Control - Colored Checkbox\" OnClick\n" + Drag(1126, 320, 500, 320) + "wait 1");
		Assert.Equal("1 / 2", Play.Label("UI Root (2D)_MapEditor/Window Panel/Other/Page/UILabel"));
		// the block now centred takes a new object from the palette
		Play.Run(Drag(40, 550, 690, 320));
		Assert.Equal(new[] { "Coin", "Coin" }, Children(Blocks + "/Item 0/Object"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LoadMirrorAndNewBlockWorkOnEveryObject() {
		ToEditor();
		Directory.CreateDirectory(Path.GetDirectoryName(MapFile));
		File.WriteAllText(MapFile, "[[{\"name\":\"Coin\",\"x\":100,\"y\":50},{\"name\":\"Obstacle\",\"x\":-284,\"y\":-288},"
			+ "{\"name\":\"Jewel\",\"x\":10,\"y\":0}],[],[{\"name\":\"Shield\",\"x\":300,\"y\":-20}]]");

		Play.Run("click " + Grid + " LoadJson\nwait 1.1");
		Assert.Equal(new[] { "Coin", "Obstacle", "Jewel" }, Children(Blocks + "/Item 0/Object"));
		Assert.Empty(Children(Blocks + "/Item 1/Object"));
		Assert.Equal(new[] { "Shield" }, Children(Blocks + "/Item 2/Object"));
		// The grid sorts its blocks by name, last first, so the centred block is the last one.
		Assert.Equal("3 / 3", Play.Label("UI Root (2D)_MapEditor/Window Panel/Other/Page/UILabel"));

		// the empty block keeps its place
		Play.Run("click " + Grid + " XCoordinateReverse\nclick " + Grid + " SaveJson\nwait 1.1");
		Assert.Equal("[[{\"name\":\"Coin\",\"x\":-100,\"y\":50},{\"name\":\"Obstacle\",\"x\":284,\"y\":-288},"
			+ "{\"name\":\"Jewel\",\"x\":-10,\"y\":0}],[],[{\"name\":\"Shield\",\"x\":-300,\"y\":-20}]]", File.ReadAllText(MapFile));

		Play.Run("click " + Grid + " NewBlock\nwait 1");
		Assert.Equal(new[] { "Item 0" }, Children(Blocks));
		Assert.Empty(Children(Blocks + "/Item 0/Object"));
		Assert.Equal("1 / 1", Play.Label("UI Root (2D)_MapEditor/Window Panel/Other/Page/UILabel"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ItemTablesParseByKindAndStopOnABadNumber() {
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "ItemTables");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "weapon.xml"), "<weapon><index id=\"w01\"><type>gun</type><name>Pistol</name>"
			+ "<MagazineCapa>12</MagazineCapa><minDamage>5</minDamage><maxDamage>9</maxDamage><day7>300</day7><class>A</class>"
			+ "<shopIcon>w01</shopIcon><playIcon>w01p</playIcon></index><index id=\"w02\"><name>Rifle</name><zoom>2</zoom></index></weapon>");
		File.WriteAllText(Path.Combine(dir, "armor.xml"), "<armor><index id=\"a01\"><name>Vest</name><defence>4</defence>"
			+ "<speed>fast</speed><mesh_part>body</mesh_part></index></armor>");
		ItemXmlParser parser = new GameObject("ItemXmlParser").AddComponent<ItemXmlParser>();

		parser.XmlParsing_FileLoad("ItemTables/weapon", "weapon");
		Assert.Equal(new[] { "w01 gun Pistol 12 5 9 300 A w01 w01p", "w02  Rifle 0 0 0 0   " }, parser.weaponAttList.Select(w => string.Join(" ",
			w.id, w.type, w.name, w.magazineCapa, w.minDamage, w.maxDamage, w.day7, w.myClass, w.shopIcon, w.playIcon)));
		Assert.Equal(2, parser.weaponAttList[1].zoom);
		// The armor table reads speed as a number; the weapon table has no such field; another kind reads nothing.
		Assert.Throws<FormatException>(() => parser.XmlParsing_FileLoad("ItemTables/armor", "armor"));
		Assert.Empty(parser.armorAttList);
		parser.XmlParsing_FileLoad("ItemTables/armor", "weapon");
		parser.XmlParsing_FileLoad("ItemTables/armor", "Armor");
		Assert.Equal(new[] { "a01 Vest" }, parser.weaponAttList.Skip(2).Select(w => w.id + " " + w.name));
		Assert.Empty(parser.armorAttList);
	}
}
