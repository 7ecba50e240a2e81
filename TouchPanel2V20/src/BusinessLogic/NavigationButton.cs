using System;
using System.ComponentModel;
using Ixlavik.TouchPanel2V20.ExternalTools;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using System.Drawing.Design;
using System.Windows.Forms;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.Setup;
using System.Runtime.Serialization;
using Device=Ixlavik.TouchPanel2V20.BusinessLogic.Device;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Eine Navigationstaste.
	/// </summary>
	[Serializable]
	[UIImageAttribute(UIElementImageIndex.NavigationButton)]
	[LocalizedText("ElementClass_NavigationButton")]
	public class NavigationButton : Button
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public NavigationButton()
		{
			// The three fields start consistent with each other; the MainFunction setter keeps
			// SubFunction in step from then on.
			m_enControlPhilosophy = ButtonControlPhilosophy.OneButton;
			m_enMainFunction      = ButtonMainFunction.Navigation;
			m_enSubFunction       = ButtonFunction.Navigation;
		}

		/// <summary>
		/// Anzahl benötigter Kanäle.
		/// </summary>
		[LocalizedText("ElementButton_ControlPhilosophy", "2|PropCategory_Function")]
		[DisplayOrder(200)]
		[DefaultValue(ButtonControlPhilosophy.OneButton)]
		[Browsable(false)]
		public override ButtonControlPhilosophy ControlPhilosophy
		{
			get
			{
				// gemerkten Wert liefern
				return m_enControlPhilosophy;
			}

			set
			{
				// Any other value is reported, and the stored value never changes, so a navigation
				// button always stays a one-button control.
				if (value != ButtonControlPhilosophy.OneButton)
				{
					ReportPropertyOutOfRange("ControlPhilosophy", value);
				}
			}
		}

		/// <summary>
		/// Haupt-Funktion.
		/// </summary>
		[LocalizedText("ElementButton_MainFunction", "2|PropCategory_Function")]
		[AffectsPropertyVisibility]
		[DefaultValue(ButtonMainFunction.Navigation)]
		[DisplayOrder(210)]
		public override ButtonMainFunction MainFunction
		{
			get
			{
				// gemerkten Wert liefern
				return m_enMainFunction;
			}

			set
			{
				// Setting the same value again does nothing, so no empty undo transaction is
				// opened.
				if (value != m_enMainFunction)
				{
					switch (value)
					{
					case ButtonMainFunction.Navigation:
						break;
					case ButtonMainFunction.Browser:
						break;
					case ButtonMainFunction.NetworkStream:
						break;
					// An unlisted value is reported, but the code still goes on to store it.
					default:
						ReportPropertyOutOfRange("MainFunction", value);
						break;
					}

					// Everything from here to the end is one undo step; on an exception the
					// transaction is ended as failed and the exception is passed on.
					ParentUndoUnit clUndoUnit = StartUndoTransaction(false, null);

					try
					{
						// neuen Wert merken
						ButtonMainFunction enOldMainFunction = m_enMainFunction;
						m_enMainFunction = value;

						// UndoUnit für die Eigenschaft erstellen
						PropertyChanged("MainFunction", enOldMainFunction, m_enMainFunction);

						// Unter-Funktion neu setzen
						switch (m_enMainFunction)
						{
							// SubFunction follows from MainFunction; the SubFunction setter relies
							// on this mapping going back the other way.
							case ButtonMainFunction.Navigation:
								m_enSubFunction = ButtonFunction.Navigation;
								break;

							case ButtonMainFunction.Browser:
								m_enSubFunction = ButtonFunction.Browser;
								break;

							case ButtonMainFunction.NetworkStream:
								m_enSubFunction = ButtonFunction.NetworkStream;
								break;
						}

						// The visible properties depend on the main function, so the property grid
						// is refreshed before BrowserLink is cleared.
						PropertyVisibilityChanged();

						// Check if we have to set BrowserLink of the new MainFunction's default value
						switch (m_enMainFunction)
						{
							// A navigation button has no use for a browser link, so it is cleared;
							// the other functions keep theirs.
							case ButtonMainFunction.Navigation:
								BrowserLink = null;
								break;

							case ButtonMainFunction.Browser:
								break;

							case ButtonMainFunction.NetworkStream:
								break;
						}
						
						EndUndoTransaction(clUndoUnit, true);
					}

					catch (Exception)
					{
						EndUndoTransaction(clUndoUnit, false);
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Unter-Funktion.
		/// </summary>
		[Browsable(false)]
		public override ButtonFunction SubFunction
		{
			get
			{
				// gemerkten Wert liefern
				return m_enSubFunction;
			}

			set
			{
				// Bit-genügend unterscheiden ...
				MainFunction = (ButtonMainFunction) ((byte)value & 0xF0);
			}
		}

		/// <summary>
		/// Gibt an, ob ein KO sichtbar ist.
		/// </summary>
		/// <param name="clCO">das KO</param>
		/// <returns>true, falls das KO sichtbar ist, sonst false</returns>
		protected override bool IsCommunicationObjectVisible(CommunicationObject clCO)
		{
			// Every communication object stays hidden for this element type.
			return false;
		}

		/// <summary>
		/// Überprüft das Element.
		/// </summary>
		/// <param name="clResult">Empfängt die Überprüfungsergebnisse.</param>
		/// <param name="enOptions">Gibt an, ob es eine Zieldatei zu erstellen gilt, oder ob die Überprüfung nur zur Anzeige vor der Erstellung dient.</param>
		public override void Check(ICheckResult clResult, Device.CheckOptions enOptions)
		{
			// Page references are only checked for navigation buttons; all other sub-functions go
			// straight to the base check.
			if (SubFunction == ButtonFunction.Navigation)
			{
				Element clParentPage = Parent;
				// Walk up to the nearest enclosing Page; its caption names the location in the
				// messages, with an empty string when there is none.
				while (clParentPage != null && !(clParentPage is Page))
				{
					clParentPage = clParentPage.Parent;
				}

				Root clRoot = Root;
				if (PageID == null || PageID.IsEmpty)
				{
					// A missing target is only an error when the target file is built, not in the
					// preview.
					if (enOptions != Device.CheckOptions.Preview)	// bei Vorschau keine Referenzprüfung!
					{
						clResult.ReportError(CheckSeverity.Error, this, String.Format(ResFactory.ResourceManager.GetString("Check_NavigationNoPage"),
							((clParentPage != null) ? clRoot.Device.TextResourceManager.GetText(clParentPage.Caption) : ""),
							Root.Device.TextResourceManager.GetText(Caption)));
					}
				}
				else
				{
					// A reference that is set but points to no existing page is an error even in
					// the preview.
					Page clPage = Root.GetPage(PageID);
					if (clPage == null)
					{
						clResult.ReportError(CheckSeverity.Error, this, String.Format(ResFactory.ResourceManager.GetString("Check_NavigationPageNotFound"),
							((clParentPage != null) ? clRoot.Device.TextResourceManager.GetText(clParentPage.Caption) : ""),
							Root.Device.TextResourceManager.GetText(Caption)));
					}
					else if (Visible && clParentPage != null && ((Page) clParentPage).Visible && !clPage.Visible)
					{
						// A visible button on a visible page must not lead to a hidden page; this
						// is only checked when building.
						if (enOptions != Device.CheckOptions.Preview)	// nur bei der Erstellung prüfen
						{
							clResult.ReportError(CheckSeverity.Error, this, String.Format(ResFactory.ResourceManager.GetString("Check_NavigationPageInvisible"),
								((clParentPage != null) ? clRoot.Device.TextResourceManager.GetText(clParentPage.Caption) : ""),
								Root.Device.TextResourceManager.GetText(Caption)));
						}
					}
				}
			}

			// The base check runs after the navigation checks in every case.
			base.Check(clResult, enOptions);
		}

		#region serialization

		/// <summary>
		/// De-Serialisierungskonstruktor.
		/// </summary>
		/// <remarks>
		/// This constructor is protected because we don't want derived classes to implement it,
		/// ie. override it. The reason we need it at all is that its the serializeable constructor
		/// so .NET CF will call it when de-serializing a class.
		/// This constructor will just call the base constructor.
		/// </remarks>
		/// <param name="clInfo">Das zu verwendenden <see cref="SerializationInfo"/>-Objekt.</param>
		/// <param name="clContext">Der zu verwendende <see cref="StreamingContext"/>.</param>
		protected NavigationButton(SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}
		#endregion
	}
}
