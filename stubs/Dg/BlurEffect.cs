// Stand-in for the Dg.BlurEffect asset, which the game names only in a `using` directive
// (TouchManager.cs). One empty internal type makes the namespace exist.
namespace Dg.BlurEffect
{
	internal static class Unused { }
}
