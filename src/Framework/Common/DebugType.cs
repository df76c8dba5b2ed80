/*
 * Two debug categories, Temp and Net, with implicit values 0 and 1.
 */
namespace Framework.Common
{
    public enum DebugType
    {
        Temp,
        Net
    }
}
