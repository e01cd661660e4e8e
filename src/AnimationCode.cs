/// <summary>
/// Names of the monster's animation clips, as MonsterAnimator.currentAnim holds them.
/// </summary>
public static class AnimationCode {
	public const string Idle = "Idle";
	public const string LookAround = "LookAround";
	public const string ShakeLegs = "ShakeLegs";
	public const string ListenLoop = "ListenLoop";
}
