namespace Configuration
{
    /// <summary>
    /// An input of a logic gate: an external or an internal object, whichever reference is set.
    /// </summary>
    public class LogicInput : InteractionUnit
    {
        public bool boInverted;
        /// <summary>
        /// State of the input until its first telegram.
        /// </summary>
        public bool boStateAfterReset;
    }
}
