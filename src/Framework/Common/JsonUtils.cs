/*
 * Parses JSON text with fastJSON and wraps the result in a JsonNode for path lookups.
 */
namespace Framework.Common
{
	public static class JsonUtils
	{
		public static JsonNode Parse(string json)
		{
			return new JsonNode(fastJSON.JSON.Instance.Parse(json));
		}
	}
}
