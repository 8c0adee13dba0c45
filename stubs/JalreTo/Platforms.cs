// Stand-in for the JalreTo SDK's platform namespaces, which the game names only in `using`
// directives (TouchManager.cs). Each holds one empty internal type so that the namespace exists.
namespace JalreToIOS
{
	internal static class Platform { }
}

namespace JalreToAndroid
{
	internal static class Platform { }
}

namespace JalreToGambleIOS
{
	internal static class Platform { }
}

namespace JalreToGambleAndroid
{
	internal static class Platform { }
}
