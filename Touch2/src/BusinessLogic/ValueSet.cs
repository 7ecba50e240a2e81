namespace BusinessLogic
{
    /// <summary>
    /// Controller of a value setter: every value its keys set goes to the bus on the setter's
    /// external object, coded as its datapoint type. Values from the bus reach the value view
    /// through BusinessLogic. It lives as long as the setter's event holds it.
    /// </summary>
    public class ValueSet
    {
        private GUI.GUIValueSetButton m_clGUIValueSetButton;

        public ValueSet(GUI.GUIValueSetButton clGUIValueSetButton)
        {
            m_clGUIValueSetButton = clGUIValueSetButton;
            clGUIValueSetButton.ValueChanged += new GUI.GUIValueSetButton.ValueChangedDelegate(GUIValueSetButton_ValueChanged);
        }

        private void GUIValueSetButton_ValueChanged(double dValue)
        {
            Configuration.ValueSet clValueSet = m_clGUIValueSetButton.clValueSet;
            if (clValueSet.wObjectReferenceExternal != 0xFFFF)
            {
                GUI.Program.clBcuInterface.WriteObjectValue((byte)clValueSet.wObjectReferenceExternal,
                    GUI.GUI.abDoubleToKnxDpt(dValue, clValueSet.enDatapointType, clValueSet.enViewFormat));
            }
        }
    }
}
