namespace Configuration
{
    /// <summary>
    /// Function of a logic gate, as the configurator numbers it.
    /// </summary>
    public enum GateType : byte
    {
        AND = 0,
        NAND = 1,
        OR = 2,
        NOR = 3
    }
}
