// Stand-in for the Unity engine (UnityEngine): a first piece, so that the game's rules engine
// (src/ShowHand, whose Card.cs names the namespace) builds. The rest of the stand-in follows.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 30f;
	}
}
