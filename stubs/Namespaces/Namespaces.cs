// Stand-in for namespaces the game imports (`using`) but uses nothing from: AndroidND (an Android billing
// plug-in). C# needs a type in a namespace for it to exist, so it holds an empty internal placeholder.
namespace AndroidND
{
	internal static class NamespacePlaceholder
	{
	}
}
