namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the object once the tween has finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction: -1 disables after playing in reverse, 1 after playing
		/// forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
