namespace AnimationOrTween
{
	/// <summary>
	/// Simplified animation direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign encodes direction, with zero meaning toggle rather than a fixed way.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Simplified animation enable state.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Simplified animation disable state.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction, so disabling follows the direction that just finished.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
