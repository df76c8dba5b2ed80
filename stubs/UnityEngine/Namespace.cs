// Stand-in for the Unity engine (namespace UnityEngine): a placeholder until the engine stand-in lands.
namespace UnityEngine
{
	internal static class StubNamespace
	{
	}
}
