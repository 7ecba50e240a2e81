namespace Configuration
{
    /// <summary>
    /// The output of a logic gate: an external or an internal object, whichever reference is set.
    /// </summary>
    public class LogicOutput : InteractionUnit
    {
        public bool boInverted;
    }
}
