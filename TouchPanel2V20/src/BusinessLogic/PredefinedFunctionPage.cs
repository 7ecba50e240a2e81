using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
    /// <summary>
    /// Base of predefined function pages (thermostat, timer, alarm, presence simulation).
    /// </summary>
    [Serializable]
    public abstract class PredefinedFunctionPage : Page
    {
        /// <summary>
        /// The base is given a null ID; PostElementAdded then assigns the first free ID.
        /// </summary>
        protected PredefinedFunctionPage()
            : base(null)
        {
        }

        /// <summary>
        /// Creates the matching predefined function page for the module stored in the image.
        /// </summary>
        public static PredefinedFunctionPage CreateFromImageContext(LoadImageContext ctxt)
        {
            // peek at the param descriptor of the embedded module header
            ctxt.Skip(13);
            ParamDesc enModule = (ParamDesc)ctxt.ReadElementDataByte();
            ctxt.Skip(-14);
            switch (enModule)
            {
                case ParamDesc.Thermostat:
                    return new Thermostat();
                case ParamDesc.PresenceSimulationGeneral:
                    return new PresenceSimulation();
                case ParamDesc.TimerGeneral:
                    return new Timer();
                case ParamDesc.AlarmGeneral:
                    return new AlarmModule();
                // A module byte that is not recognised gives null, so callers must handle having
                // no page.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets types of possible child elements of Page.
        /// </summary>
        public override Type[] PossibleChildTypes
        {
            // Predefined pages accept no child elements unless a subclass changes this.
            get { return Type.EmptyTypes; }
        }

        /// <summary>
        /// Override for Visible property of elements.
        /// </summary>
        protected override bool IsPropertyVisible(PropertyDescriptor prop)
        {
            if (!base.IsPropertyVisible(prop))
            {
                return false;
            }
            // Predefined pages are not hidden through the property grid.
            if (prop.Name == "Visible")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Predefined function pages keep their caption.
        /// </summary>
        public override void InitializeCaption()
        {
        }

        /// <summary>
        /// Returns type of the element.
        /// </summary>
        public override ParamDesc ParamDesc
        {
            get { return ParamDesc.PageFunctionPredefined; }
        }

        #region Serialization

        protected PredefinedFunctionPage(SerializationInfo clInfo, StreamingContext clContext)
            : base(clInfo, clContext)
        {
        }

        #endregion // Serialization
    }
}
