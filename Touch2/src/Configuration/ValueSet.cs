namespace Configuration
{
    /// <summary>
    /// A value view whose value is changed in steps by the button pair clButton.
    /// </summary>
    public class ValueSet : ValueView
    {
        public float flLowerLimit;
        public float flUpperLimit;
        public float flStepSize;
        public float flInitialValue;
        public TButton clButton;
    }
}
