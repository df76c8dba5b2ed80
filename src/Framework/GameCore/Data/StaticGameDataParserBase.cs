using Framework.GameCore.Data;

namespace Framework.GameCore.Data
{
    public abstract class StaticGameDataParserBase
    {
		/// <summary>
		/// Turns one text source into one static data object.
		/// </summary>
		public abstract StaticGameDataBase Parse(string text);
    }
}
