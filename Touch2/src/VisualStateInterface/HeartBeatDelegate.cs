namespace VisualStateInterface
{
	/// <summary>
	/// Represents method to be called on each processing tick with the time since the last tick in [ms]
	/// </summary>
	public delegate void HeartBeatDelegate(int sdwHeartBeatTimeSpan);
}
