using System;

namespace Configuration
{
    /// <summary>
    /// A switch time of a timer channel: the value to send, the time of day and the weekdays.
    /// </summary>
    public class TimerSwitchTime : InteractionUnit
    {
        /// <summary>
        /// The value as the image holds it: the switch value (0 or 1), the value of the
        /// channel's type in its low bytes (a DPT 14 float in the byte order of the image), the
        /// scene number counted from 0, or the thermostat mode (DPT 20.102).
        /// </summary>
        public uint dwValue;
        public TimeSpan stSwitchTime;
        /// <summary>
        /// Weekdays: bit 0 Monday .. bit 6 Sunday.
        /// </summary>
        public byte bWeekDays;
    }
}
