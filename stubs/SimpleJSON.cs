// Stand-in for SimpleJSON: the members the scripts call, with the parsing handed to System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		JsonElement element;
		public JSONNode(JsonElement element) => this.element = element;
		public JSONNode this[string key] => new(element.GetProperty(key));
		public JSONNode this[int index] => new(element[index]);
		public int Count => element.EnumerateObject().Count();
		public static implicit operator string(JSONNode node) => node.element.ToString();
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) => new(JsonDocument.Parse(text).RootElement);
	}
}
