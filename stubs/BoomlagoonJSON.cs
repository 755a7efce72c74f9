// Stand-in for the Boomlagoon JSON library (Boomlagoon.JSON): JSONObject, JSONArray and JSONValue over
// System.Text.Json, which does the parsing and the writing.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(string str) { Type = JSONValueType.String; Str = str; }
		public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
		public JSONValue(JSONObject obj) { Type = JSONValueType.Object; Obj = obj; }
		public JSONValue(JSONArray array) { Type = JSONValueType.Array; Array = array; }
		public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
		JSONValue() { Type = JSONValueType.Null; }

		public static implicit operator JSONValue(string str) { return new JSONValue(str); }

		/// <summary>The JSON text of the value: a string keeps its quotes, a number is bare.</summary>
		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		void Write(Utf8JsonWriter writer)
		{
			switch (Type)
			{
				case JSONValueType.String: writer.WriteStringValue(Str); break;
				case JSONValueType.Number: writer.WriteNumberValue(Number); break;
				case JSONValueType.Boolean: writer.WriteBooleanValue(Boolean); break;
				case JSONValueType.Object:
					writer.WriteStartObject();
					foreach (KeyValuePair<string, JSONValue> pair in Obj)
					{
						writer.WritePropertyName(pair.Key);
						if (pair.Value == null) writer.WriteNullValue();
						else pair.Value.Write(writer);
					}
					writer.WriteEndObject();
					break;
				case JSONValueType.Array:
					writer.WriteStartArray();
					for (int i = 0; i < Array.Length; i++)
					{
						if (Array[i] == null) writer.WriteNullValue();
						else Array[i].Write(writer);
					}
					writer.WriteEndArray();
					break;
				default: writer.WriteNullValue(); break;
			}
		}

		/// <summary>The value of a JSON text, or null when the text is not JSON.</summary>
		internal static JSONValue Parse(string json)
		{
			if (string.IsNullOrEmpty(json)) return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return From(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static JSONValue From(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.String: return new JSONValue(element.GetString());
				case JsonValueKind.Number: return new JSONValue(element.GetDouble());
				case JsonValueKind.True: return new JSONValue(true);
				case JsonValueKind.False: return new JSONValue(false);
				case JsonValueKind.Object:
					JSONObject obj = new JSONObject();
					foreach (JsonProperty property in element.EnumerateObject())
						obj.Add(property.Name, From(property.Value));
					return new JSONValue(obj);
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in element.EnumerateArray())
						array.Add(From(item));
					return new JSONValue(array);
				default: return new JSONValue();
			}
		}
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public void Add(string key, JSONValue value) { values[key] = value; }

		/// <summary>The value of key; null when there is no such key.</summary>
		public JSONValue this[string key]
		{
			get { JSONValue value; values.TryGetValue(key, out value); return value; }
			set { values[key] = value; }
		}

		/// <summary>The object of a JSON text, or null when the text is not a JSON object.</summary>
		public static JSONObject Parse(string jsonString)
		{
			JSONValue value = JSONValue.Parse(jsonString);
			return value == null ? null : value.Obj;
		}

		public override string ToString() { return new JSONValue(this).ToString(); }

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return values.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class JSONArray
	{
		readonly List<JSONValue> values = new List<JSONValue>();

		public int Length { get { return values.Count; } }

		public JSONValue this[int index] { get { return values[index]; } }

		public void Add(JSONValue value) { values.Add(value); }

		/// <summary>The array of a JSON text, or null when the text is not a JSON array.</summary>
		public static JSONArray Parse(string jsonString)
		{
			JSONValue value = JSONValue.Parse(jsonString);
			return value == null ? null : value.Array;
		}

		public override string ToString() { return new JSONValue(this).ToString(); }
	}
}
