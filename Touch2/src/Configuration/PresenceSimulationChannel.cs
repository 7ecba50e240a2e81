namespace Configuration
{
    /// <summary>
    /// A channel of the presence simulation: the object whose telegrams are recorded and played
    /// back (wObjectReferenceExternal).
    /// </summary>
    public class PresenceSimulationChannel : InteractionUnit
    {
    }
}
