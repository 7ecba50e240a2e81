/*
 * Models a status element that shows a value received on a single external "Status" communication
 * object, with one setting of its own, TouchUpdate, which defaults to true. CreateImage and
 * LoadFromImage write and read the common element fields, TouchUpdate and the communication object
 * locator in the same order.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Represents all "Statusobjekt für Wert" parameters.
	/// </summary>
	[Serializable]
	[UIImage(UIElementImageIndex.ValueState)]
	[LocalizedText("ElementClass_ValueState")]
	public class ValueState : VisualElement
	{
		#region Member variables
		private bool m_boTouchUpdate;
		#endregion

		#region Constructor(s) and destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ValueState()
		{
			// Matches the DefaultValue(true) attribute on TouchUpdate.
			m_boTouchUpdate = true;
		}
		#endregion
		#region Public properties (ValueState)
		[DisplayOrder(300)]
		[LocalizedText("ElementValueState_TouchUpdate","1|PropCategory_Appearance")]
		[DefaultValue(true)]
		public bool TouchUpdate
		{
			get 
			{ 
				return m_boTouchUpdate;
			}
			set 
			{
				// Assigning an equal value is ignored, so PropertyChanged fires only on a real
				// change.
				if(value != m_boTouchUpdate)
				{
					bool _OLDVALUE = m_boTouchUpdate;
					m_boTouchUpdate = value;
					PropertyChanged("TouchUpdate",_OLDVALUE,m_boTouchUpdate);
				}
			}
		}
		#endregion

		#region Create communication objects (ValueState)
		/// <summary>
		/// Create the external communication objects
		/// </summary>
		protected override void CreateExternalCommunicationObjects()
		{
			// The array is replaced on every call and holds only the Status object.
			m_aclExternalCommunicationObjects = new BusinessLogic.CommunicationObject[]
				{									
					new CommunicationObject(this,"Status",false,(short)5,(short)1,"WTU"), 
				};
		}
		#endregion
		#region Methods overridden from Element
		/// <summary>Creates an image of the ValueState instance inside <paramref name="ctxt"/></summary>
		/// <param name="ctxt"></param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			// Cleared before CreateCommunicationObjects below assigns fresh indexes.
			InvalidateCommunicationObjectIndexes();

			ushort wStartOffs = ctxt.WriteElementHeader(0,ParamDesc.ValueState);
			ctxt.WriteElementData(Caption);								// LTEXT_REF
			ctxt.WriteElementData(Visible);								// BOOL8
			// Four fixed 0xFFFF words fill the slots that LoadFromImage reads with
			// ReadElementDataSize and ReadElementDataPoint.
			ctxt.WriteElementData((ushort)0xFFFF);					// short
			ctxt.WriteElementData((ushort)0xFFFF);					// short
			ctxt.WriteElementData((ushort)0xFFFF);					// short
			ctxt.WriteElementData((ushort)0xFFFF);					// short
			ctxt.WriteElementData(TouchUpdate);

			ushort wComObj, wComContext;
			// Returns two words that locate the written objects; LoadFromImage hands the same pair
			// to ReadCommunicationObjects.
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out wComObj, out wComContext);
			
			ctxt.WriteElementData(wComObj);
			ctxt.WriteElementData(wComContext);		
					
			// Must follow the last write so that the patched size covers the whole element.
			ctxt.PatchElementSize(wStartOffs);
		}

		/// <summary>Restores the properties of the ValueState instance from <paramref name="ctxt"/></summary>
		/// <param name="ctxt"></param>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Fields are read in the order CreateImage writes them; a change on one side must be
			// mirrored on the other.
			Caption = ctxt.ReadElementDataTextRef();										// LTEXT_REF
			Visible = ctxt.ReadElementDataBool();											// BOOL8
			ctxt.ReadElementDataSize();													// short (Size)
			ctxt.ReadElementDataPoint();													// short (Point)
			TouchUpdate = ctxt.ReadElementDataBool();
			
			ushort wComObj = ctxt.ReadElementDataWord();
			ushort wComContext = ctxt.ReadElementDataWord();

			// Retrieve Communication objects
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, wComObj, wComContext);
		}		
		#endregion
		#region Deserialization
		/// <summary>
		/// Delegates to the base constructor; no ValueState fields are read here.
		/// </summary>
		protected ValueState(SerializationInfo clInfo, StreamingContext clContext) : base (clInfo, clContext) {}
		#endregion
	}
}
