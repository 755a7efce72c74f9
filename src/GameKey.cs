using UnityEngine;

/// <summary>
/// Whether the player is logged in to the game's server: set by Login and WebManager, read by the
/// awards screen before it uploads the scores.
/// </summary>
public static class GameKey {
	public static bool isLogin;
}
