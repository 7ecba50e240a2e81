using System.Collections.Generic;

namespace Configuration
{
    /// <summary>
    /// Base of every unit of a page: one element of the configuration image, or a unit the
    /// system pages build themselves. Object references and the state machine instance are
    /// 0xFFFF when the unit has none.
    /// </summary>
    public class InteractionUnit
    {
        public ParamDesc enParamDesc;
        public string strCaption;
        public bool boVisible;
        public bool boTouchUpdate;
        /// <summary>
        /// First external communication object of the unit.
        /// </summary>
        public ushort wObjectReferenceExternal;
        /// <summary>
        /// First internal communication object of the unit (numbered from 256).
        /// </summary>
        public ushort wObjectReferenceInternal;
        public ushort wStateMachineInstance;
        /// <summary>
        /// Units held by a container; empty for all other units.
        /// </summary>
        public List<InteractionUnit> clInteractionUnits;

        public InteractionUnit()
        {
            strCaption = "";
            wObjectReferenceExternal = 0xFFFF;
            wObjectReferenceInternal = 0xFFFF;
            wStateMachineInstance = 0xFFFF;
            clInteractionUnits = new List<InteractionUnit>();
        }
    }
}
