// Stand-in for Unity's engine (UnityEngine.EventSystems): three game files name this namespace and use nothing in it.
namespace UnityEngine.EventSystems
{
	internal static class NamespacePlaceholder
	{
	}
}
