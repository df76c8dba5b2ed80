/*
 * Holds the resource paths for the battle screen and cell prefabs.
 */
namespace GameVis.Common
{
    public class M3VisSettings
    {
        public string battleScreenPrefabPath;

	    public string cellPrefabPath;
    }
}
