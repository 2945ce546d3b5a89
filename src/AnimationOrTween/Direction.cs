namespace AnimationOrTween
{
	/// <summary>
	/// Tween's target direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so a value can serve as a sign; Toggle is zero.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
