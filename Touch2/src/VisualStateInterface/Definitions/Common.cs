namespace VisualStateInterface.Definitions
{
	/// <summary>
	/// Definitions common to the native state machines
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Status returned by Init() and Process() of a native state machine
		/// </summary>
		public enum StatusCodes : byte
		{
			/// <summary>
			/// Done
			/// </summary>
			Okay = 0,
			/// <summary>
			/// Process() called before Init()
			/// </summary>
			NotInitialized = 1
		}
	}
}
