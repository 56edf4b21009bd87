using UnityEngine;

/// <summary>
/// Launcher of the dinosaur mini-game ("Dino"). MiniGameLauncherTouch already holds its part:
/// the release sends the selected dinosaur, ChallengeComplet spawns it and selects the next one,
/// ChallengeAborted clears the shared data.
/// </summary>
public class DinoMiniGameLauncher : MiniGameLauncherTouch
{
}
