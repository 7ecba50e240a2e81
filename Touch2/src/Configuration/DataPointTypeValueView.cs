namespace Configuration
{
    /// <summary>
    /// Datapoint type of a value view (the configurator's numbers); DPT_TimeOfDay is the
    /// panel's own.
    /// </summary>
    public enum DataPointTypeValueView : byte
    {
        UInt16 = 2,
        DPT_value_Pres = 6,
        DPT_Value_Percent = 8,
        DPT_TimeOfDay = 9
    }
}
