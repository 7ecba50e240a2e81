namespace Configuration
{
    /// <summary>
    /// Container element; its units are in <see cref="InteractionUnit.clInteractionUnits"/>.
    /// </summary>
    public class TContainer : InteractionUnit
    {
    }
}
