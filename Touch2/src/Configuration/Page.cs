using System.Collections.Generic;

namespace Configuration
{
    /// <summary>
    /// One page of the configuration with its interaction units; the system pages use it as the
    /// Tag of their forms.
    /// </summary>
    public class Page
    {
        public ParamDesc enParamDesc;
        public string strCaption;
        public ushort wPageID;
        /// <summary>
        /// Navigation page to go back to; 0xFFFF for a top-level page.
        /// </summary>
        public ushort wParentPageID;
        /// <summary>
        /// Set if up to three leading navigation, browser or stream buttons of the page form its
        /// shortcut bar.
        /// </summary>
        public bool boShortcutBar;
        public bool boPasswordProtection;
        public ushort wPasswordUser;
        public List<InteractionUnit> clInteractionUnits;

        public Page()
        {
            strCaption = "";
            wPageID = 0xFFFF;
            wParentPageID = 0xFFFF;
            clInteractionUnits = new List<InteractionUnit>();
        }
    }
}
