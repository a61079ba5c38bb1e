// Stand-in for the JSONObject class: a JSON tree read and written through System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject {
	public enum Type {
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL,
	}

	public Type type = Type.NULL;
	public string str;						// value of a STRING
	public long ln;							// value of a NUMBER, whole part
	public List<JSONObject> list = new List<JSONObject>();	// items of an ARRAY, field values of an OBJECT (empty otherwise)

	List<string> keys;						// field names of an OBJECT, beside list
	double number;
	bool b;

	public JSONObject() {
	}

	// A blank value of the type (an empty array).
	public JSONObject(Type t) {
		type = t;
	}

	public JSONObject(string json) {
		if (string.IsNullOrEmpty(json)) return;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				Read(doc.RootElement);
			}
		} catch (JsonException e) {
			Console.Error.WriteLine("JSONObject: cannot parse (" + e.Message + "): " + json);
		}
	}

	JSONObject(JsonElement e) {
		Read(e);
	}

	void Read(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
			foreach (JsonProperty p in e.EnumerateObject()) {
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list = new List<JSONObject>();
			foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = e.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			number = e.GetDouble();
			ln = (long)number;
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = e.GetBoolean();
			break;
		default:
			type = Type.NULL;
			break;
		}
	}

	// The value of a field; null when this is not an object or has no such field.
	public JSONObject this[string name] {
		get { return GetField(name); }
	}

	public JSONObject this[int index] {
		get { return list[index]; }
	}

	public JSONObject GetField(string name) {
		if (type != Type.OBJECT) return null;
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public void AddField(string name, string value) {
		JSONObject v = new JSONObject();
		if (value != null) {
			v.type = Type.STRING;
			v.str = value;
		}
		AddField(name, v);
	}

	public void AddField(string name, int value) {
		JSONObject v = new JSONObject();
		v.type = Type.NUMBER;
		v.number = value;
		v.ln = value;
		AddField(name, v);
	}

	public void AddField(string name, JSONObject value) {
		if (type != Type.OBJECT) {
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(value ?? new JSONObject());
	}

	// Appends an item; a blank object becomes an array.
	public void Add(JSONObject item) {
		if (type != Type.ARRAY) {
			type = Type.ARRAY;
			list = new List<JSONObject>();
			keys = null;
		}
		list.Add(item ?? new JSONObject());
	}

	public override string ToString() {
		using (MemoryStream stream = new MemoryStream()) {
			// Letters outside ASCII (names, texts) are written as they are.
			JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) {
				Write(writer);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter w) {
		switch (type) {
		case Type.OBJECT:
			w.WriteStartObject();
			for (int i = 0; i < list.Count; i++) {
				w.WritePropertyName(keys[i]);
				list[i].Write(w);
			}
			w.WriteEndObject();
			break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach (JSONObject item in list) item.Write(w);
			w.WriteEndArray();
			break;
		case Type.STRING:
			w.WriteStringValue(str);
			break;
		case Type.NUMBER:
			if (number == Math.Floor(number) && Math.Abs(number) < 9e15) w.WriteNumberValue((long)number);
			else w.WriteNumberValue(number);
			break;
		case Type.BOOL:
			w.WriteBooleanValue(b);
			break;
		default:
			w.WriteNullValue();
			break;
		}
	}
}
