// Stand-in for SimpleJSON, not the real library: its node API over System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal readonly JsonElement? element;
		internal JSONNode(JsonElement? element) { this.element = element; }
		bool Is(JsonValueKind kind) { return element.HasValue && element.Value.ValueKind == kind; }
		public JSONNode this[string key] { get { return new JSONNode(Is(JsonValueKind.Object) && element.Value.TryGetProperty(key, out var v) ? v : (JsonElement?)null); } }
		public JSONNode this[int index] { get { return new JSONNode(Is(JsonValueKind.Array) && index < element.Value.GetArrayLength() ? element.Value[index] : (JsonElement?)null); } }
		public int Count { get { return Is(JsonValueKind.Array) ? element.Value.GetArrayLength() : 0; } }
		/// <summary>
		/// An object or array gives its raw JSON text here, where SimpleJSON gives an empty string;
		/// numbers keep their written form.
		/// </summary>
		public string Value { get { return !element.HasValue ? "" : Is(JsonValueKind.String) ? element.Value.GetString() : element.Value.GetRawText(); } }
		public int AsInt { get { return int.TryParse(Value, out var i) ? i : 0; } }
		public JSONArray AsArray { get { return new JSONArray(element); } }
		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
		public override string ToString() { return element.HasValue ? element.Value.GetRawText() : ""; }
	}
	public class JSONArray : JSONNode { internal JSONArray(JsonElement? element) : base(element) { } }
	public static class JSON
	{
		public static JSONNode Parse(string json) { return new JSONNode(JsonDocument.Parse(json).RootElement); }
	}
}
