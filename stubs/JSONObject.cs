// Replacement for the JSONObject library: only the members src calls; parsing is handed on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	JsonElement element;

	JSONObject(JsonElement element)
	{
		this.element = element;
	}

	public JSONObject(string json) : this(json, -2, false, false)
	{
	}

	/// <summary>
	/// Parses json; maxDepth and storeExcessLevels are ignored, strict refuses comments and trailing commas.
	/// Text that is not JSON gives an empty value (ToString "null"), as the library does not throw.
	/// </summary>
	public JSONObject(string json, int maxDepth, bool storeExcessLevels, bool strict)
	{
		var options = new JsonDocumentOptions {
			AllowTrailingCommas = !strict,
			CommentHandling = strict ? JsonCommentHandling.Disallow : JsonCommentHandling.Skip
		};
		try {
			using (JsonDocument doc = JsonDocument.Parse(json ?? string.Empty, options)) {
				element = doc.RootElement.Clone();
			}
		} catch (JsonException) {
			element = default(JsonElement);
		}
	}

	public bool IsArray
	{
		get { return element.ValueKind == JsonValueKind.Array; }
	}

	/// <summary>Elements of an array or fields of an object; 0 for anything else.</summary>
	public int Count
	{
		get
		{
			switch (element.ValueKind) {
			case JsonValueKind.Array:
				return element.GetArrayLength();
			case JsonValueKind.Object:
				int count = 0;
				foreach (JsonProperty property in element.EnumerateObject())
					count++;
				return count;
			default:
				return 0;
			}
		}
	}

	public bool HasField(string name)
	{
		JsonElement value;
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value);
	}

	/// <summary>The field's value, or null when there is no such field.</summary>
	public JSONObject GetField(string name)
	{
		JsonElement value;
		if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value))
			return new JSONObject(value);
		return null;
	}

	public JSONObject this[string name]
	{
		get { return GetField(name); }
	}

	/// <summary>The index-th element of an array, or the value of the index-th field of an object.</summary>
	public JSONObject this[int index]
	{
		get
		{
			if (element.ValueKind == JsonValueKind.Array)
				return new JSONObject(element[index]);
			if (element.ValueKind == JsonValueKind.Object) {
				int i = 0;
				foreach (JsonProperty property in element.EnumerateObject())
					if (i++ == index)
						return new JSONObject(property.Value);
			}
			throw new System.ArgumentOutOfRangeException("index");
		}
	}

	/// <summary>The JSON value true gives true; anything else (or no field) gives false.</summary>
	public static explicit operator bool(JSONObject json)
	{
		return !ReferenceEquals(json, null) && json.element.ValueKind == JsonValueKind.True;
	}

	/// <summary>The JSON text of the value; a string keeps its quotes (unescaped inside).</summary>
	public override string ToString()
	{
		switch (element.ValueKind) {
		case JsonValueKind.Undefined:
			return "null";
		case JsonValueKind.String:
			return "\"" + element.GetString() + "\"";
		default:
			return element.GetRawText();
		}
	}
}
