namespace Configuration
{
    /// <summary>
    /// Shows an on/off bus object with a symbol or a caption for each state.
    /// </summary>
    public class BoolState : InteractionUnit
    {
        public ViewMode enViewMode;
        public ushort wOnSymbolFileRef;
        public ushort wOffSymbolFileRef;
    }
}
