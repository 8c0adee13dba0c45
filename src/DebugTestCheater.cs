using UnityEngine;

/// <summary>
/// The card-peeking overlay of the table, kept by GamePlay and hidden at start
/// (CONST.DEBUG_TEST_CHEATER leaves it off).
/// </summary>
public class DebugTestCheater : MonoBehaviour {
}
