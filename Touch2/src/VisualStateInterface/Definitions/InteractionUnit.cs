namespace VisualStateInterface.Definitions
{
	/// <summary>
	/// Definitions of the native state machine of the interaction units
	/// </summary>
	public static class InteractionUnit
	{
		/// <summary>
		/// Events of an interaction unit instance; the value is handed to the native state machine
		/// </summary>
		public enum Events : byte
		{
			/// <summary>
			/// Resets the instance and reads its configuration
			/// </summary>
			SE_RESET = 0,
			/// <summary>
			/// Button pushed
			/// </summary>
			Pushed = 1,
			/// <summary>
			/// Button released
			/// </summary>
			Released = 2,
			/// <summary>
			/// Relative object 0 updated
			/// </summary>
			E_OBJECT_00_UNIVERSAL = 3,
			/// <summary>
			/// Relative object 1 of a shutter updated
			/// </summary>
			E_OBJECT_01_SHUTTER = 4,
			/// <summary>
			/// Lock object (relative object 24) updated
			/// </summary>
			E_OBJECT_24_LOCK = 5,
			/// <summary>
			/// Another scene started; a running scene ends
			/// </summary>
			E_SCENE_TERMINATED = 6,
			/// <summary>
			/// Button action timer expired
			/// </summary>
			E_ACTION_TIMER = 7
		}
	}
}
