// Stands in for SimpleJSON: JSONNode over System.Text.Json's JsonNode.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	// A missing key or index gives a node that equals null, reads as "" and 0, and converts to a null string.
	public class JSONNode : IEnumerable
	{
		protected readonly JsonNode node;

		protected JSONNode(JsonNode node) { this.node = node; }

		/// <summary>
		/// SimpleJSON has separate object, string and other node classes; here every non-array,
		/// JSON null included, is a plain JSONNode.
		/// </summary>
		static JSONNode Wrap(JsonNode n) { return n is JsonArray ? new JSONArray(n) : new JSONNode(n); }

		public static JSONNode Parse(string aJSON) { return Wrap(JsonNode.Parse(aJSON)); }

		/// <summary>
		/// The indexers only read; SimpleJSON's can also set, adding keys or elements.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get
			{
				JsonNode child;
				return Wrap(node is JsonObject && ((JsonObject)node).TryGetPropertyValue(aKey, out child) ? child : null);
			}
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return Wrap(node is JsonArray && aIndex >= 0 && aIndex < ((JsonArray)node).Count ? ((JsonArray)node)[aIndex] : null); }
		}

		public int Count
		{
			get { return node is JsonArray ? ((JsonArray)node).Count : node is JsonObject ? ((JsonObject)node).Count : 0; }
		}

		public string Value
		{
			get
			{
				JsonValue v = node as JsonValue;
				if (v == null) return "";
				string s;
				return v.TryGetValue(out s) ? s : v.ToJsonString();
			}
		}

		public int AsInt { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }
		public float AsFloat { get { float f; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; } }
		public bool AsBool { get { bool b; return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value); } }

		public IEnumerable<JSONNode> Children
		{
			get
			{
				if (node is JsonArray) foreach (JsonNode n in (JsonArray)node) yield return Wrap(n);
				else if (node is JsonObject) foreach (KeyValuePair<string, JsonNode> p in (JsonObject)node) yield return Wrap(p.Value);
			}
		}

		// An array gives its elements, an object its key and value pairs.
		public IEnumerator GetEnumerator()
		{
			if (node is JsonObject) foreach (KeyValuePair<string, JsonNode> p in (JsonObject)node) yield return new KeyValuePair<string, JSONNode>(p.Key, Wrap(p.Value));
			else foreach (JSONNode n in Children) yield return n;
		}

		public override string ToString() { return node == null ? "" : node.ToJsonString(); }

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return ReferenceEquals(a, null) || a.node == null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return node == null ? 0 : node.GetHashCode(); }
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonNode node) : base(node) { }
	}
}
