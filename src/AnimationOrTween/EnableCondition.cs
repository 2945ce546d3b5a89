namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the target object is disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing comes first, so it is the default value of a new field.
		/// </summary>
		DoNothing,
		EnableThenPlay,
	}
}
