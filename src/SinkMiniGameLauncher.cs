using UnityEngine;

/// <summary>
/// Launcher of the sink mini-game ("Sink"). MiniGameLauncherTouch already holds its part: the
/// release starts it while the first object shows, ChallengeComplet swaps that object for
/// objectToEnable2 and the next release swaps them back.
/// </summary>
public class SinkMiniGameLauncher : MiniGameLauncherTouch
{
}
