namespace Configuration
{
    /// <summary>
    /// Shows the value of a bus object as a number: value * flFactor + flOffset with
    /// bFieldWidth digits, bDecimalPlaces of them after the point, followed by strSuffix.
    /// </summary>
    public class ValueView : InteractionUnit
    {
        public DataPointTypeValueView enDatapointType;
        public ViewFormat enViewFormat;
        public byte bFieldWidth;
        public byte bDecimalPlaces;
        public float flFactor;
        public float flOffset;
        public string strSuffix;

        public ValueView()
        {
            strSuffix = "";
        }
    }
}
