/*
 * Reads values from a parsed JSON tree by slash-separated key paths, returning the caller's
 * default when a path does not resolve.
 */
using System.Collections.Generic;

namespace Framework.Common
{
	/// <summary>
	/// Дерево, разобранное из json: словари, списки и значения. Путь к значению - ключи через '/'
	/// </summary>
	public class JsonNode
	{
		public static readonly JsonNode emptyNode = new JsonNode(new Dictionary<string, object>());

		private object _data;

		public JsonNode(object data)
		{
			_data = data;
		}

		public string GetString(string path, string defaultValue)
		{
			var value = GetValue(path);
			return value != null ? value.ToString() : defaultValue;
		}

		public bool GetBool(string path, bool defaultValue)
		{
			var value = GetValue(path);
			// Only a stored bool counts; a string or number at the path gives the default.
			return value is bool ? (bool)value : defaultValue;
		}

		private object GetValue(string path)
		{
			object node = _data;
			foreach (var key in path.Split('/'))
			{
				var dict = node as Dictionary<string, object>;
				// Only Dictionary<string, object> levels are walked, so a path through a list or
				// past a leaf stops here; "a/b" returns _data["a"]["b"].
				if (dict == null || !dict.TryGetValue(key, out node))
				{
					return null;
				}
			}
			return node;
		}
	}
}
