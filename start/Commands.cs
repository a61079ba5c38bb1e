// The start's typed commands: frames, input, buttons, the physics host's hits, application focus and a dump of
// the scene.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Commands
{
	/// <summary>Runs one command line; false when it asks to quit.</summary>
	public static bool Run(string line, TextWriter output) {
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try {
			switch (w[0]) {
			case "frames": Host.Frames(int.Parse(w[1])); break;
			case "wait": Host.Wait(Number(w[1])); break;
			case "tap": Touch(TouchPhase.Began, w); Host.Frames(1); Touch(TouchPhase.Ended, w); Host.Frames(1); break;
			case "press": Touch(TouchPhase.Began, w); Host.Frames(1); break;
			case "move": Touch(TouchPhase.Moved, w); Host.Frames(1); break;
			case "release": Touch(TouchPhase.Ended, w); Host.Frames(1); break;
			case "key": UnityEngine.Input.FeedKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Host.Frames(1); break;
			case "click": Click(w, output); break;
			case "hit": Hit(w[1], w.Length > 2 ? w[2] : null); break;
			case "pause": Host.Pause(true); Host.Frames(1); break;
			case "resume": Host.Pause(false); Host.Frames(1); break;
			case "dump": Dump(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null, output); break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + w[0]); break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			output.WriteLine("bad arguments: " + line);
		}
		return !Host.quitRequested;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Touch(TouchPhase phase, string[] w) { UnityEngine.Input.Feed(phase, Number(w[1]), Number(w[2])); }

	/// <summary>What a button wired in the scene does: SendMessage of the method, with the button object, to the target.</summary>
	static void Click(string[] w, TextWriter output) {
		string[] parts = Paths(w.Skip(1));
		if (parts.Length < 2) { output.WriteLine("usage: click PATH METHOD [BUTTON_PATH]"); return; }
		GameObject target = GameObject.Find(parts[0]);
		if (target == null) { output.WriteLine("no object at " + parts[0]); return; }
		GameObject button = parts.Length > 2 ? GameObject.Find(parts[2]) : null;
		if (parts.Length > 2 && button == null) { output.WriteLine("no object at " + parts[2]); return; }
		if (button != null) target.SendMessage(parts[1], button);
		else target.SendMessage(parts[1]);
		Host.Frames(1);
	}

	/// <summary>Splits arguments where a path may hold spaces when it is quoted: "UI Root/UI" Method.</summary>
	static string[] Paths(System.Collections.Generic.IEnumerable<string> words) {
		return string.Join(" ", words).Split('"').Select((s, i) => i % 2 == 1 ? new[] { s } : s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			.SelectMany(x => x).ToArray();
	}

	/// <summary>The physics host: an object with the tag and a trigger collider touches the bird. It is the scene's
	/// thing of that name (blank where the scene wires none), showing the sprite when one is named.</summary>
	static void Hit(string tag, string sprite) {
		GameObject bird = GameObject.Find("UI Root/Root/Bird/Sprite (bird)");
		Transform parent = GameObject.Find("UI Root/Root/Obstacle").transform;
		GameObject thing = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(tag, typeof(GameObject)));
		thing.name = tag;
		thing.tag = tag;
		thing.transform.parent = parent;
		thing.SetActive(true);
		if (sprite != null) thing.GetComponent<UISprite>().spriteName = sprite;
		thing.transform.position = bird != null ? bird.transform.position : Vector3.zero;
		thing.AddComponent<BoxCollider2D>().isTrigger = true;
		Host.Frames(1);
		if (thing) UnityEngine.Object.Destroy(thing);
		Host.Frames(1);
	}

	/// <summary>The active objects below the path, indented, with each shown label's text and each shown sprite's name.</summary>
	static void Dump(string path, TextWriter output) {
		if (path != null) path = path.Trim('"');
		GameObject top = path == null ? null : GameObject.Find(path);
		if (path != null && top == null) { output.WriteLine("no object at " + path); return; }
		if (top != null) Dump(top.transform, 0, output);
		else foreach (GameObject g in Host.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Dump(g.transform, 0, output);
	}
	static void Dump(Transform t, int depth, TextWriter output) {
		if (!t.gameObject.activeInHierarchy) return;
		string text = "";
		UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
		if (label != null && label.enabled) text += " \"" + label.text + "\"";
		UISprite sprite = t.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) text += " [" + sprite.spriteName + "]";
		output.WriteLine(new string(' ', depth * 2) + t.name + text);
		foreach (Transform c in t) Dump(c, depth + 1, output);
	}
}
