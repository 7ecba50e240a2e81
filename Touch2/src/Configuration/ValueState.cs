namespace Configuration
{
    /// <summary>
    /// Shows the value of one bus object as a state.
    /// </summary>
    public class ValueState : InteractionUnit
    {
    }
}
