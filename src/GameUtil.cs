using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers the screens share: the text table of the chosen language (filled by StringXmlParser),
/// the UI toolkit's colour markup, name sorts for UIGrid, and the map data files.
/// </summary>
public class GameUtil {
	// text id -> text in the chosen language
	public static Dictionary<string, string> textDic = new Dictionary<string, string>();

	private static StringBuilder stringBuilder = new StringBuilder();

	// Map data: shipped files under Resources/MapData, the editor's own files in a folder of the save folder.
	private const string MAP_DATA_ASSET_PATH = "MapData/";
	private const string MAP_DATA_FOLDER = "MapData";
	private const string MAP_DATA_EXTENSION = ".json";

	#region TEXT
	// A missing id shows the id itself, so a gap in the text files is seen on screen and in the log.
	public static string GetTextValue(string id) {
		string text;
		if (textDic.TryGetValue(id, out text)) {
			return text;
		}
		Debug.LogWarning("GetTextValue - no text for id = " + id);
		return id;
	}

	// The text of id with its {0}, {1} ... slots filled by args in order.
	public static string GetTextFormatValue(string id, params object[] args) {
		return string.Format(GetTextValue(id), args);
	}

	// Colours text with the UI toolkit's markup, e.g. "[FF00FF]text[-]".
	public static string EmpashisStr(string text, Color color) {
		return GetStringBuilder("[", ColorToHex(color), "]", text, "[-]");
	}

	// Joins the parts into one string through a shared builder.
	public static string GetStringBuilder(params object[] strs) {
		stringBuilder.Length = 0;
		for (int i = 0; i < strs.Length; i++) {
			stringBuilder.Append(strs[i]);
		}
		return stringBuilder.ToString();
	}

	private static string ColorToHex(Color color) {
		int r = Mathf.Clamp(Mathf.RoundToInt(color.r * 255f), 0, 255);
		int g = Mathf.Clamp(Mathf.RoundToInt(color.g * 255f), 0, 255);
		int b = Mathf.Clamp(Mathf.RoundToInt(color.b * 255f), 0, 255);
		return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
	}
	#endregion

	#region SORT
	// UIGrid.onCustomSort: children in name order ("item a05" before "item b07").
	public static int SortByNameAsc(Transform a, Transform b) {
		return string.CompareOrdinal(a.name, b.name);
	}

	// UIGrid.onCustomSort: children in reverse name order.
	public static int SortByNameDesc(Transform a, Transform b) {
		return string.CompareOrdinal(b.name, a.name);
	}
	#endregion

	#region MAP_DATA
	// The JSON text of a map file shipped under Resources/MapData (name without extension).
	public static string LoadMapDataFromAsset(string fileName) {
		TextAsset textAsset = Resources.Load(MAP_DATA_ASSET_PATH + fileName) as TextAsset;
		if (textAsset == null) {
			Debug.LogError("LoadMapDataFromAsset - no map data " + fileName);
			return "[]";
		}
		return textAsset.text;
	}

	// The JSON text the map editor saved under fileName; before the first save, the shipped map of that name.
	public static string LoadMapDataFromFile(string fileName) {
		string path = Path.Combine(GetMapDataFilder(), fileName + MAP_DATA_EXTENSION);
		if (!File.Exists(path)) {
			Debug.LogWarning("LoadMapDataFromFile - no saved file " + path + ", the shipped map is loaded");
			return LoadMapDataFromAsset(fileName);
		}
		return File.ReadAllText(path);
	}

	public static void SaveMapDataToFile(string json, string fileName) {
		string folder = GetMapDataFilder();
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, fileName + MAP_DATA_EXTENSION);
		File.WriteAllText(path, json);
		Debug.Log("SaveMapDataToFile - " + path);
	}

	// The folder of the map editor's files, in the save folder.
	public static string GetMapDataFilder() {
		return Path.Combine(Application.persistentDataPath, MAP_DATA_FOLDER);
	}
	#endregion
}
