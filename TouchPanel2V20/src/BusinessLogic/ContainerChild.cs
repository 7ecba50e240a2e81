using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Description for TypeConverter for HorStateElement.
	/// </summary>
	public class ConstantTextTypeConverter:TypeConverter
	{
		private string m_strText;

		/// <summary>
		/// Constructs a TypeConverter to show a simple text inside property grid. This converter doesn't convert to and from string.
		/// </summary>
		/// <param name="strText"></param>
		public ConstantTextTypeConverter (string strText)
		{
			m_strText = strText;
		}

		/// <summary>
		/// Converts an instance of ConstantTextType* to a <see cref="string"/>.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType">typeof(string)</param>
		/// <returns></returns>
		public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Only conversion to string returns the fixed text; other targets fall back to the
			// base converter.
			if (destinationType == typeof (string))
			{
				return m_strText;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}


	/// <summary>
	/// DisplayList Element that contaisn at most two visual element but isn't visible immediately when added to the page (which the base <see cref="VisualElement"/> class also doesn't do.
	/// </summary>
	[Serializable]
	[UIImageAttribute (UIElementImageIndex.Container)]
	[LocalizedText ("ElementClass_Container")]
	public class Container : VisualElement
	{
		/// <summary>
		/// Builds a new container element.
		/// </summary>
		public Container ()
			:	base ()
		{
		}

		/// <summary>
		/// Contains all classes that can be added as childs
		/// </summary>
		public override Type[] PossibleChildTypes
		{
			get
			{
				return new Type[]{typeof (FunctionButton), typeof (BoolState), typeof (ValueState), typeof (ValueView), 
				typeof (ThermostatControl), typeof (SwitchControl)};
			}
		}

		/// <summary>
		/// Tests support for adding childs temporarily, before elements are created.
		/// </summary>
		/// <param name="clType"></param>
		/// <returns></returns>
		public override int CanAddChildren (Type clType)
		{
			int	iResult = base.CanAddChildren (clType);
			if (iResult != 0)
			{
				// A container holds at most two children: the result is the slots left, 2, 1 or 0,
				// and only when the base allows the type at all.
				iResult = 2-Children.Count;
				if (iResult < 0)
				{
					iResult = 0;
				}
			}
			return iResult;
		}

		/// <summary>
		/// Adds a child element.
		/// </summary>
		/// <param name="child"></param>
		/// <param name="sdwIndex"></param>
		public override void AddChild (Element child, int sdwIndex)
		{
			// The base add runs inside one undo unit; a failure closes it as cancelled and
			// rethrows, so no half-done step remains undoable.
			ParentUndoUnit clUndo = StartUndoTransaction (false, null);
			try
			{
				base.AddChild (child, sdwIndex);
				EndUndoTransaction (clUndo, true);
			}
			catch (System.Exception)
			{
				EndUndoTransaction (clUndo, false);
				throw;
			}
		}

		/// <summary>
		/// Deletes a child element. Please wrap this call in project undo transactions!
		/// </summary>
		/// <param name="child"></param>
		public override void DeleteChild (Element child)
		{
			ParentUndoUnit clUndo = StartUndoTransaction (false, null);
			try
			{
				base.DeleteChild (child);
				EndUndoTransaction (clUndo, true);
			}
			catch (System.Exception)
			{
				EndUndoTransaction (clUndo, false);
				throw;
			}
		}

		/// <summary>
		/// Create the image for this element.
		/// </summary>
		/// <param name="ctxt"></param>
		public override void CreateImage (CreateImageContext ctxt)
		{
			// clear any calculations.
			InvalidateCommunicationObjectIndexes();

			// Size 0 is a placeholder; PatchElementSize at the end writes the real length once the
			// children are written.
			ushort	wOffsSize = ctxt.WriteElementHeader (0, ParamDesc.Container);
			ctxt.WriteElementData (Caption);
			ctxt.WriteElementData (Visible);
			ctxt.WriteElementData ((ushort)0xffff); // Location not supported
			ctxt.WriteElementData ((ushort)0xffff); // Id not supported
			// These last two placeholder words are read back by ReadElementDataPoint in
			// LoadFromImage, so writer and reader must change together.
			ctxt.WriteElementData ((ushort)0xffff);
			ctxt.WriteElementData ((ushort)0xffff);
			foreach (Element clElement in Children)
			{
				clElement.CreateImage (ctxt);
			}
			// The size covers the children as well, since it is patched only after they are
			// written.
			ctxt.PatchElementSize (wOffsSize);
		}

		/// <summary>
		/// Load from a binary image.
		/// </summary>
		/// <param name="ctxt"></param>
		public override void LoadFromImage (LoadImageContext ctxt)
		{
			Caption = ctxt.ReadElementDataTextRef ();
			Visible = ctxt.ReadElementDataBool ();
			// ReadElementDataSize consumes the two 0xffff words written for location and id.
			ctxt.ReadElementDataSize (); // Location unused
			ctxt.ReadElementDataPoint (); // Id unused
			LoadImageContext	clChildContext;
			// A null header ends the child list.
			while ((clChildContext = ctxt.ReadElementHeader ()) != null)
			{
				Element	clChild = null;
				switch (clChildContext.CurrentParamDesc)
				{
					case BusinessLogic.ParamDesc.Button: clChild = Button.Create (clChildContext); break;
					case BusinessLogic.ParamDesc.BoolState: clChild = new BoolState (); break;
					case BusinessLogic.ParamDesc.ValueState: clChild = new ValueState (); break;
					case BusinessLogic.ParamDesc.ValueView: clChild = new ValueView (); break;
					case BusinessLogic.ParamDesc.ValueSet: clChild = new ValueSet (); break;
					case BusinessLogic.ParamDesc.ThermostatControl: clChild = new ThermostatControl (); break;
					case BusinessLogic.ParamDesc.SwitchControl: clChild = new SwitchControl (); break;
					case BusinessLogic.ParamDesc.PictureBox: clChild = new PictureBox (); break;
					// Unknown child kinds are skipped with a trace warning instead of failing the
					// whole load.
					default:
						Trace.WriteLine (string.Format ("W#Container.LoadFromImage: ignoring unexpected child {0}", clChildContext.CurrentParamDesc));
						break;
				}
				if (clChild != null)
				{
					clChild.LoadFromImage (clChildContext);
					AddChild (clChild);
				}
			}
		}

		/// <summary>
		/// serialization.
		/// </summary>
		/// <param name="clInfo"></param>
		/// <param name="clContext"></param>
		protected Container (SerializationInfo clInfo, StreamingContext clContext)
			:	base (clInfo, clContext)
		{
		}

	}
}
