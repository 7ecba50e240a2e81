namespace VisualStateInterface.Definitions
{
	/// <summary>
	/// Definitions of the native state machine of the thermostat
	/// </summary>
	public static class Thermostat
	{
		/// <summary>
		/// Events of a thermostat instance; the thermostat of this panel raises none
		/// </summary>
		public enum Events : byte
		{
		}
	}
}
