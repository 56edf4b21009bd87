using UnityEngine;

/// <summary>
/// Launcher of the clouds mini-game. Everything it does is MiniGameLauncherTouch's: a release
/// starts the challenge by its name, and the base ChallengeComplet / ChallengeAborted that
/// MiniGameData calls only make the launcher ready again.
/// </summary>
public class CloudsMiniGameLauncher : MiniGameLauncherTouch
{
}
