using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.TouchPanel2V20.UIControls.PropertyGrid;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.Utilities;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// The <see cref="Button"/> object presents the main user interface objects on a touch panel device. 
	/// Mainly these are native buttons which come in several variants.
	/// </summary>
	[Serializable]
	public abstract class Button : VisualElement
	{
		#region Properties

		/// <summary>
		/// The control philosophy is how the button looks physically. There are one- and two 
		/// button fader switches on the marked, so the two variants buttons are one and two.
		/// </summary>
		public abstract ButtonControlPhilosophy ControlPhilosophy
		{
			get;
			set;
		}

		/// <summary>
		/// The main function determines if the button is a push button for switching on/off,
		/// a dimmer or blind control has navigation function.
		/// </summary>
		public abstract ButtonMainFunction MainFunction
		{
			get;
			set;
		}

		/// <summary>
		/// The sub function applies only to function buttons and will determine the implemenation 
		/// of the function button.
		/// </summary>
		public abstract ButtonFunction SubFunction
		{
			get;
			set;
		}
		#endregion // Properties
		protected ButtonControlPhilosophy m_enControlPhilosophy;
		protected ButtonMainFunction m_enMainFunction;
		protected ButtonFunction m_enSubFunction;
		protected SymbolRef m_clSymbolLeft;
		protected SymbolRef m_clSymbolRight;
		protected TextRef m_clMarkingLeft;
		protected TextRef m_clMarkingRight;
		protected ViewMode m_enViewMode;
		protected byte m_bValue;
		protected byte m_bSceneNumber;
		protected PageRef m_clPageID;
		protected TextRef m_clBrowserLink;
		protected bool m_boStateComObjectVisible;
		protected bool m_boLockable;
		protected LockBehavior m_enLockBehavior;
		protected bool m_boSendOnUnlock;
		protected bool m_boEnableSetSymbolTextDefaultValues;

		#region Constructor / Factory

		/// <summary>
		/// Defaults describe a two-button on/off switch in symbol view with scene 1. Only the lock
		/// object is created here; the external objects are created in
		/// CreateExternalCommunicationObjects.
		/// </summary>
		protected Button()
		{
			m_enControlPhilosophy = ButtonControlPhilosophy.TwoButton;
			m_enMainFunction = ButtonMainFunction.Switch;
			m_enSubFunction = ButtonFunction.SwitchTwoButton;
			m_enViewMode = Ixlavik.TouchPanel2V20.BusinessLogic.ViewMode.Symbol;
			m_boStateComObjectVisible = false;
			m_boLockable = false;
			m_bValue = 0;
			m_bSceneNumber = 1;
			m_enLockBehavior = Ixlavik.TouchPanel2V20.BusinessLogic.LockBehavior.KeepStateAndLock;
			m_boSendOnUnlock = false;
			m_clPageID = PageRef.MainNavigationPage;
			m_boEnableSetSymbolTextDefaultValues = true;
			m_aclInternalCommunicationObjects = new CommunicationObject[]	{ 
																				new CommunicationObject(this, "Lock", true, 1, 2, "W"),
																			};
		}

		public static Button Create(LoadImageContext ctxt)
		{
			// The function byte sits 21 bytes into the element data, in the order CreateImage
			// writes it: after the caption, visibility, reserved words, symbols, markings, view
			// mode and control philosophy. If fields are added or reordered ahead of SubFunction
			// in CreateImage, this offset must change with them.
			int iFunctionPos = 21;				// position of the function byte in image
			ctxt.Skip(iFunctionPos);
			ButtonFunction enFunction = (ButtonFunction)ctxt.ReadElementDataByte();
			// Rewind by the 21 skipped bytes plus the one byte just read, so that LoadFromImage on
			// the new object starts at the beginning of the element data.
			ctxt.Skip(-(iFunctionPos+1));
			
			// The high nibble of the function byte selects the main function. The low nibble picks
			// the variant within it.
			switch ((ButtonMainFunction)(byte)((byte)enFunction&0xF0))
			{
				case ButtonMainFunction.Navigation:
				case ButtonMainFunction.Browser:
				case ButtonMainFunction.NetworkStream:
					return new NavigationButton();
				
				default:
					return new FunctionButton();
			}
		}

		protected override void CreateExternalCommunicationObjects()
		{
			m_aclExternalCommunicationObjects = new CommunicationObject[]	{ 
																				new CommunicationObject(this, "OnOffSwitch", false, 1, 1, "WTU"),
																				new CommunicationObject(this, "OnOffDim", false, 1, 1, "WTU"),
																				new CommunicationObject(this, "UpDownDim", false, 3, 7, "T"),
																				new CommunicationObject(this, "UpDownBlinds", false, 1, 8, "WT"),
																				new CommunicationObject(this, "StepStopBlinds", false, 1, 9, "WT"),
																				new CommunicationObject(this, "SceneRecallN", false, 1, 1, "WT"),
																				new CommunicationObject(this, "SceneRecall", false, 18, 1, "T"),
																				new CommunicationObject(this, "SceneRecallSave", false, 18, 1, "T"),
																				new CommunicationObject(this, "SendValue", false, 5, 1, "T"),
																				new CommunicationObject(this, "Status", false, 1, 1, "WU"),
																			};
		}

		#endregion // Constructor / Factory

		#region Design

		/// <summary>
		/// Get/set the symbol used for the left part of the button. Can be use regardless 
		/// of the control philosophy of the button as long as the visibility flag
		/// reflects this.
		/// </summary>
		[LocalizedText(">ElementButton_SymbolLeft", "2|PropCategory_Function")]
		[DisplayOrder(410)]
		public SymbolRef SymbolLeft
		{
			get
			{
				return m_clSymbolLeft;
			}

			set
			{
				if (value != m_clSymbolLeft)
 				{
					SymbolRef clOldValue = m_clSymbolLeft;
					m_clSymbolLeft = value;
					PropertyChanged("SymbolLeft", clOldValue, m_clSymbolLeft);
				}
			}
		}

		/// <summary>
		/// Get/set the symbol used for the right part of the button. This is only valid
		/// for the two button variant of the control philosophy.
		/// </summary>
		[DisplayOrder(420)]
		[LocalizedText(">ElementButton_SymbolRight", "2|PropCategory_Function")]
		public SymbolRef SymbolRight
		{
			get
			{
				return m_clSymbolRight;
			}
			
			set
			{
				if (value != m_clSymbolRight)
				{
					SymbolRef clOldValue = m_clSymbolRight;
					m_clSymbolRight = value;
					PropertyChanged("SymbolRight", clOldValue, m_clSymbolRight);
				}
			}
		}

		/// <summary>
		/// Get/set the marking used for the left part of the button. Can be use regardless 
		/// of the control philosophy of the button as long as the visibility flag
		/// reflects this.
		/// </summary>
		[DisplayOrder(430)]
		[LocalizedText(">ElementButton_MarkingLeft", "2|PropCategory_Function")]
		public TextRef MarkingLeft
		{
			get
			{
				return m_clMarkingLeft;
			}

			set
			{
				if (value != m_clMarkingLeft)
				{
					TextRef clOldValue = m_clMarkingLeft;
					m_clMarkingLeft = value;
					PropertyChanged("MarkingLeft", clOldValue, m_clMarkingLeft);
				}
			}
		}

		/// <summary>
		/// Get/set the marking used for the right part of the button. This is only valid
		/// for the two button variant of the control philosophy.
		/// </summary>
		[LocalizedText(">ElementButton_MarkingRight", "2|PropCategory_Function")]
		[DisplayOrder(440)]
		public TextRef MarkingRight
		{
			get
			{
				return m_clMarkingRight;
			}

			set
			{
				if (value != m_clMarkingRight)
				{
					TextRef clOldValue = m_clMarkingRight;
					m_clMarkingRight = value;
					PropertyChanged("MarkingRight", clOldValue, m_clMarkingRight);
				}
			}
		}

		/// <summary>
		/// Get/set the view mode of the button.
		/// </summary>
		[AffectsPropertyVisibility]
		[DisplayOrder(400)]
		[LocalizedText("ElementButton_ViewMode", "2|PropCategory_Function")]
		[DefaultValue(ViewMode.Symbol)]
		public ViewMode ViewMode
		{
			get
			{
				return m_enViewMode;
			}
			set
			{
				if (value != m_enViewMode)
				{
					// use undo transaction here since we might have to undo changes (if exception is thrown)
					ParentUndoUnit clTransaction = StartUndoTransaction(false, null);
					try
					{
						ViewMode oldValue = m_enViewMode;
						m_enViewMode = value;
						PropertyChanged("ViewMode", oldValue, m_enViewMode);
						// adjust symbol and text
						SetSymbolTextDefaultValues();
						// notify that property visibility has changed since it may have impact in different areas
						PropertyVisibilityChanged();
						EndUndoTransaction(clTransaction, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clTransaction, false);
						throw;
					}
				}
			}
		}
		/// <exclude/>
		[LocalizedText(">>>ElementButton_Value", "2|PropCategory_Function")]
		[DisplayOrder(300)]
		[DefaultValue((byte)0)]
		public byte Value
		{
			get	{ return m_bValue; }
			set
			{
				if (value != m_bValue)
				{
					byte oldValue = m_bValue;
					m_bValue = value;
					PropertyChanged("Value", oldValue, m_bValue);
				}
			}
		}

		/// <exclude/>
		[DisplayOrder(300)]
		[LocalizedText(">>>ElementButton_SceneNumber", "2|PropCategory_Function"), Range((byte)1, (byte)64)]
		[DefaultValue((byte)1)]
		public byte SceneNumber
		{
			get	{ return m_bSceneNumber; }
			set
			{
				// ReportPropertyOutOfRange is expected to throw, since it runs before the
				// comparison and assignment.
				if (value < 1 || value > 64)
					ReportPropertyOutOfRange("SceneNumber", value);
				
				if (value != m_bSceneNumber)
				{
					byte oldValue = m_bSceneNumber;
					m_bSceneNumber = value;
					PropertyChanged("SceneNumber", oldValue, m_bSceneNumber);
				}
			}
		}

		/// <exclude/>
		[EditorIncludeNullRef]
		[DisplayOrder(300)]
		[LocalizedText(">ElementButton_PageID", "2|PropCategory_Function")]
		public PageRef PageID
		{
			get	
			{
				return m_clPageID;
			}
			set
			{
				// if the root is setup (a button may now be set directly after object creation, in which case root not
				// yet is available) , then we can check the input to see if it is an existing object.
				// can be set to a null ref (no navigation) or an empty ref (back to previous page)
				if (value != null && !value.IsEmpty && Root != null)
				{
					Page clPage = Root.GetPage(value);
					// An unknown page is rejected before the field changes, so the old value stays
					// in place.
					if (clPage == null)
						throw new ArgumentException();
				}

				if (value != m_clPageID)
				{
					PageRef clOldValue = m_clPageID;
					m_clPageID = value;
					PropertyChanged("PageID", clOldValue, m_clPageID);
				}
			}
		}

		/// <exclude/>
		[DisplayOrder(300)]
		[LocalizedText(">ElementButton_BrowserLink", "2|PropCategory_Function")]
		public TextRef BrowserLink
		{
			get	
			{
				// For browser and network stream buttons, a missing or empty link is replaced by
				// the localized default and stored. Reading the property can therefore change the
				// field without raising PropertyChanged.
				if (m_clBrowserLink == null || m_clBrowserLink.IsEmpty)
				{
					if (MainFunction == ButtonMainFunction.Browser || MainFunction == ButtonMainFunction.NetworkStream)
						m_clBrowserLink = GetLocalizedDefaultText("Default_BrowserLink");
				}
				return m_clBrowserLink;
			}
			set
			{
				if (value != m_clBrowserLink)
				{
					TextRef clOldValue = m_clBrowserLink;
					m_clBrowserLink = value;
					PropertyChanged("BrowserLink", clOldValue, m_clBrowserLink);
				}
			}
		}
		#endregion

		#region Communication objects

		/// <summary>
		/// This property will allow the button to be locked either by using two communication objects on-the-fly, by assigning one from the 
		/// library or by setting up group addresses inside the panel which will generate new com objects.
		/// </summary>
		[AffectsPropertyVisibility]
		[LocalizedText("ElementButton_Lockable", "2|PropCategory_Function")]
		[AffectsCommunicationObjectVisibility]
		[DefaultValue(false)]
		[DisplayOrder(510)]
		public bool Lockable
		{
			get
			{
				// Non-function buttons always report false, whatever the field holds.
				if (!(this is FunctionButton))
					return false;

				return m_boLockable;
			}
			set
			{
				if (value != m_boLockable)
				{
					// use undo transaction here since we might have to undo changes (if exception is thrown)
					ParentUndoUnit clTransaction = StartUndoTransaction(false, null);
					try
					{
						// Only function buttons can be locked. Turning locking on for any other
						// button is rejected.
						if (!(this is FunctionButton))
						{
							if (value)
								ReportPropertyOutOfRange("Lockable", value); // will throw exception!
						}
						// This runs before the field is assigned, so a declined deletion leaves
						// Lockable unchanged.
						CheckOkToDeleteAssociations("Lockable", value);
						bool oldValue = m_boLockable;
						m_boLockable = value;
						PropertyChanged("Lockable", oldValue, m_boLockable);
						// notify that property visibility has changed since it may have impact in different areas
						PropertyVisibilityChanged();
						// notify that commobj visibility has changed as result of new setting
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(clTransaction, true);
					}
					catch (Exception)
					{
						EndUndoTransaction(clTransaction, false);
						throw;
					}
				}
			}
		}

		/// <exclude/>
		[LocalizedText(">ElementButton_LockBehavior", "2|PropCategory_Function")]
		[DefaultValue(LockBehavior.KeepStateAndLock)]
		[DisplayOrder(520)]
		public LockBehavior LockBehavior
		{
			get	{ return m_enLockBehavior; }
			set
			{
				if (value != m_enLockBehavior)
				{
					LockBehavior oldValue = m_enLockBehavior;
					m_enLockBehavior = value;
					PropertyChanged("LockBehavior", oldValue, m_enLockBehavior);
				}
			}
		}

		/// <exclude/>
		[LocalizedText(">ElementButton_SendOnUnlock", "2|PropCategory_Function")]
		[DisplayOrder(530)]
		[DefaultValue(false)]
		public bool SendOnUnlock
		{
			get	{ return m_boSendOnUnlock; }
			set
			{
				if (value != m_boSendOnUnlock)
				{
					bool oldValue = m_boSendOnUnlock;
					m_boSendOnUnlock = value;
					PropertyChanged("SendOnUnlock", oldValue, m_boSendOnUnlock);
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// If the symbol/text visbility flags are set to true then this will set 
		/// corresponding default symbol/text values.
		/// </summary>
		protected virtual void SetSymbolTextDefaultValues()
		{
		}

		/// <summary>
		/// Overridden method
		/// </summary>
		/// <param name="clParent"></param>
		public override void PreElementAdded(Element clParent)
		{
		}
		
		/// <summary>
		/// We want to limit the list of menu items in the menu for the Function member so we 
		/// set the menu list here.
		/// </summary>
		/// <param name="clDescr"></param>
		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
		{
			base.InitElementPropertyDescriptor(clDescr);

			// In one-button mode there is no right half, so the left symbol and marking are shown
			// without a side. The non-breaking spaces indent the names in the grid: 3 for these, 6
			// for the sub function.
			if (clDescr.Name == "SymbolLeft" && ControlPhilosophy == ButtonControlPhilosophy.OneButton)
				clDescr.OverrideDisplayName(new string('\u00A0', 3) + ResFactory.ResourceManager.GetString("ElementButton_Symbol"));
			else if (clDescr.Name == "MarkingLeft" && ControlPhilosophy == ButtonControlPhilosophy.OneButton)
				clDescr.OverrideDisplayName(new string('\u00A0', 3) + ResFactory.ResourceManager.GetString("ElementButton_Marking"));
			else if (clDescr.Name == "SubFunction")
			{
				string strLocKey = null;
				switch (MainFunction)
				{
					case ButtonMainFunction.Switch:
						strLocKey = "ElementButton_SubFunctionSwitch";
						break;
					
					case ButtonMainFunction.SceneOld:
					{
						// no more manual creation entering numbers; if no scenes are defined then set the sub function column in read-only mode
						// and inform user about problem
						int nSceneCount = 0;
						Root clRoot = Root;
						if (clRoot != null && clRoot.NonVisualFunctionsPage != null)
						{
							SceneModule clLogicStateModule = (SceneModule)clRoot.NonVisualFunctionsPage.Children[typeof(SceneModule)];
							if (clLogicStateModule != null)
								nSceneCount = clLogicStateModule.Children.GetCountOfType(typeof(Scene));
						}
						if (nSceneCount == 0)
						{
							clDescr.SetReadOnly();
							clDescr.OverrideConverter(new ConstantTextTypeConverter(ResFactory.ResourceManager.GetString("SceneNotDefined")));
						}
						strLocKey = "ElementButton_SubFunctionScene";
						break;
					}

					case ButtonMainFunction.SceneNew:
						strLocKey = "ElementButton_SubFunctionScene";
						break;

					case ButtonMainFunction.Value:
						strLocKey = "ElementButton_SubFunctionValue";
						// set only value to be displayed here and user cannot change it; it is only here because we need it in the
						// multiconverter scheme below
						clDescr.SetReadOnly();
						clDescr.OverrideConverter(new ConstantTextTypeConverter(ResFactory.ResourceManager.GetString("Enum_ButtonFunction_Value")));
						break;

					case ButtonMainFunction.Navigation:
						strLocKey = "ElementButton_SubFunctionNavigation";
						break;

					case ButtonMainFunction.Browser:
						strLocKey = "ElementButton_SubFunctionBrowser";
						break;

					case ButtonMainFunction.NetworkStream:
						strLocKey = "ElementButton_SubFunctionNetworkStream";
						break;
				}

				if (strLocKey != null)
					clDescr.OverrideDisplayName(new string('\u00A0', 6) + ResFactory.ResourceManager.GetString(strLocKey));
			}
			else if (clDescr.Name == "LockBehavior")
			{
				// Lock behavior can be edited only for switch, dim and blind buttons. For all
				// other functions it is read-only.
				switch (MainFunction)
				{
					case ButtonMainFunction.Switch:
					case ButtonMainFunction.Dim:
					case ButtonMainFunction.Blinds:
						break;

					default:
						clDescr.SetReadOnly();
						break;
				}
			}
		}

		/// <summary>
		/// Called by the propert grid when displaying a type converter of an enum type in a drop down list.
		/// The list is filtered in this class so the user only gets to see the relevant enum values
		/// depending on the button philosophy.
		/// </summary>
		/// <param name="clEnumType">Enum type being converted</param>
		/// <param name="clValues">The collection of enum values about to be shown.</param>
		/// <returns>The filtered set of enum values to be shown.</returns>
		public override TypeConverter.StandardValuesCollection FilterEnumValues(Type clEnumType, TypeConverter.StandardValuesCollection clValues)
		{
			TypeConverter.StandardValuesCollection clResult = clValues;
			if (clEnumType == typeof(ButtonMainFunction))
			{
				ArrayList alValues = new ArrayList();
				foreach (ButtonMainFunction enValue in clValues)
				{
					// A one-button button offers navigation-type functions for navigation buttons.
					// Otherwise it offers switch, dim, blinds, value and the scene function that matches the
					// project's scene concept. A two-button button offers only switch, dim and
					// blinds.
					if (m_enControlPhilosophy == ButtonControlPhilosophy.OneButton)
					{
						if (this is NavigationButton)
						{
							switch (enValue)
							{
								case ButtonMainFunction.Navigation:
								case ButtonMainFunction.Browser:
								case ButtonMainFunction.NetworkStream:
									alValues.Add(enValue);
									break;
							}
							// A navigation button never falls through to the function list below.
							continue;
						}
						
						Root clRoot = Root;
						switch (enValue)
						{
							case ButtonMainFunction.Switch:
							case ButtonMainFunction.Dim:
							case ButtonMainFunction.Blinds:
							case ButtonMainFunction.Value:
								alValues.Add(enValue);
								break;

							case ButtonMainFunction.SceneOld:
								if (clRoot.GeneralSettings.ScenePhilosophy != ScenePhilosophy.OldConcept)
									continue;
								alValues.Add(enValue);
								break;

							case ButtonMainFunction.SceneNew:
								if (clRoot.GeneralSettings.ScenePhilosophy != ScenePhilosophy.NewConcept)
									continue;
								alValues.Add(enValue);
								break;
						}
					}
					else
					{
						switch (enValue)
						{
							case ButtonMainFunction.Switch:
							case ButtonMainFunction.Dim:
							case ButtonMainFunction.Blinds:
								alValues.Add(enValue);
								break;
						}
					}
				}
				clResult = new TypeConverter.StandardValuesCollection(alValues);
			}
			else if (clEnumType == typeof(ButtonFunction))
			{
				ArrayList alValues = new ArrayList();
				foreach (ButtonFunction enValue in clValues)
				{
					// A sub function belongs to the current main function when its high nibble
					// equals the main function value.
					if (((int)enValue & 0xF0) == (int)m_enMainFunction)
					{
						if (m_enMainFunction == ButtonMainFunction.SceneOld)
						{
							int	nSceneCount = 0;
							Root clRoot = Root;
							if (clRoot != null && clRoot.NonVisualFunctionsPage != null)
							{
								SceneModule clLogicStateModule = (SceneModule)clRoot.NonVisualFunctionsPage.Children[typeof(SceneModule)];
								if (clLogicStateModule != null)
									nSceneCount = clLogicStateModule.Children.GetCountOfType(typeof(Scene));
							}

							// Provided functions must fit in the number of scenes that are defined.
							if (((int)enValue & 0x0F) < nSceneCount)
							{
								alValues.Add(enValue);
							}
						}
						else
						{
							// The two-button variants are dropped for one-button buttons. Every
							// other variant of the main function is kept.
							switch (enValue)
							{
								case ButtonFunction.SwitchTwoButton:
								case ButtonFunction.DimTwoButton:
								case ButtonFunction.BlindsTwoButton:
									if (ControlPhilosophy == ButtonControlPhilosophy.OneButton)
										continue;
									break;
							}
							alValues.Add(enValue);
						}
					}
				}
				clResult = new TypeConverter.StandardValuesCollection(alValues);
			}
			return clResult;
		}

		/// <summary>
		/// Overridden method to determine the visibility of a certain property.
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		protected override bool IsPropertyVisible(PropertyDescriptor prop)
		{
			if (!base.IsPropertyVisible(prop))
				return false;

			if (prop.Name == "ViewMode")
				return this is FunctionButton;

			if (prop.Name == "SymbolLeft")
				return this is FunctionButton && ViewMode == ViewMode.Symbol;

			if (prop.Name == "SymbolRight")
				return this is FunctionButton && ViewMode == ViewMode.Symbol && ControlPhilosophy == ButtonControlPhilosophy.TwoButton;

			if (prop.Name == "MarkingLeft")
				return this is FunctionButton && ViewMode == ViewMode.Text;

			if (prop.Name == "MarkingRight")
				return this is FunctionButton && ViewMode == ViewMode.Text && ControlPhilosophy == ButtonControlPhilosophy.TwoButton;

			if (prop.Name == "SubFunction")
				return ControlPhilosophy == ButtonControlPhilosophy.OneButton;

			if (prop.Name == "Value")
				return MainFunction == ButtonMainFunction.Value;

			if (prop.Name == "SceneNumber")
				return MainFunction == ButtonMainFunction.SceneNew;

			if (prop.Name == "PageID")
				return MainFunction == ButtonMainFunction.Navigation;

			if (prop.Name == "BrowserLink")
				return MainFunction == ButtonMainFunction.Browser || MainFunction == ButtonMainFunction.NetworkStream;

			if (prop.Name == "Lockable")
				return this is FunctionButton;

			// The lock options are shown only while the button is lockable.
			if (prop.Name == "LockBehavior" || prop.Name == "SendOnUnlock")
				return Lockable;

			return true;
		}
		
		/// <summary>
		/// Defines the visibility of a communcation object.
		/// </summary>
		/// <param name="co"></param>
		/// <returns></returns>
		protected override bool IsCommunicationObjectVisible(CommunicationObject co)
		{
			if (co.Name == "OnOffSwitch")
				return MainFunction == ButtonMainFunction.Switch;

			if (co.Name == "OnOffDim" || co.Name == "UpDownDim")
				return MainFunction == ButtonMainFunction.Dim;

			if (co.Name == "UpDownBlinds" || co.Name == "StepStopBlinds")
				return MainFunction == ButtonMainFunction.Blinds;

			if (co.Name == "SceneRecallN")
				return MainFunction == ButtonMainFunction.SceneOld;

			// The two scene recall objects depend on the exact sub function rather than on the
			// main function.
			if (co.Name == "SceneRecall")
				return SubFunction == ButtonFunction.SceneRecall;

			if (co.Name == "SceneRecallSave")
				return SubFunction == ButtonFunction.SceneRecallSave;

			if (co.Name == "SendValue")
				return MainFunction == ButtonMainFunction.Value;

			// The status object is controlled by its own flag rather than by the function.
			if (co.Name == "Status")
				return m_boStateComObjectVisible;

			if (co.Name == "Lock")
				return Lockable;

			return true;
		}

		/// <summary>
		/// Helper method for the Button objects and specifically the navigation buttons which 
		/// must check for assoications with the command communication objects when the property is about to 
		/// change.
		/// </summary>
		protected void CheckOkToDeleteAssociations(string strProperty, object value)
		{
			// Only objects that already have group addresses and would become unused under the new
			// value are collected. If none are found, the user is not asked.
			ArrayList alCommObjects = new ArrayList();
			foreach (CommunicationObject Obj in CommunicationObjects)
			{
				if (Obj.GroupAddresses.Length > 0)
				{
					if (strProperty == "MainFunction")
					{
						if ((ButtonMainFunction)value != ButtonMainFunction.Switch && Obj.Name == "OnOffSwitch")
							alCommObjects.Add(Obj);

						if ((ButtonMainFunction)value != ButtonMainFunction.Dim && (Obj.Name == "OnOffDim" || Obj.Name == "UpDownDim"))
							alCommObjects.Add(Obj);

						if ((ButtonMainFunction)value != ButtonMainFunction.Blinds && (Obj.Name == "UpDownBlinds" || Obj.Name == "StepStopBlinds"))
							alCommObjects.Add(Obj);

						// The scene recall objects are tied to the old scene concept here.
						if ((ButtonMainFunction)value != ButtonMainFunction.SceneOld && (Obj.Name == "SceneRecall" || Obj.Name == "SceneRecallSave"))
							alCommObjects.Add(Obj);

						if ((ButtonMainFunction)value != ButtonMainFunction.Value && Obj.Name == "SendValue")
							alCommObjects.Add(Obj);
					}
					else if (strProperty == "SubFunction")
					{
						if ((ButtonFunction)value != ButtonFunction.SceneRecall && Obj.Name == "SceneRecall")
							alCommObjects.Add(Obj);
						
						if ((ButtonFunction)value != ButtonFunction.SceneRecallSave && Obj.Name == "SceneRecallSave")
							alCommObjects.Add(Obj);
					}
					else if (strProperty == "Lockable" && !(bool)value && Obj.Name == "Lock")
						alCommObjects.Add(Obj);
				}
			}

			// Do we need to check for lost group address associations?
			if (alCommObjects.Count > 0)
			{
				// Ask user if old associations should be deleted
				// if user says ok then this method returns otherwise it will throw OperationAbortedException. Thus we
				// need to be prepared for that in the property where we call this method.
				if (!OkToDeleteAssociations(this, strProperty, (CommunicationObject[])alCommObjects.ToArray(typeof(CommunicationObject))))
					throw new OperationAbortedException();
			}
		}

		#endregion // Methods

		#region TPB

		/// <summary>
		/// Overriding base class method to create a binary image of the object. 
		/// </summary>
		/// <param name="ctxt"></param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			ushort iLengthPos;

			// Indexes are invalidated before writing so that CreateCommunicationObjects assigns
			// them fresh for this image.
			InvalidateCommunicationObjectIndexes();

			// The returned position is patched with the real element size at the end.
			// PatchElementSize must therefore run after every data write.
			iLengthPos = ctxt.WriteElementHeader(0, ParamDesc.Button);
			ctxt.WriteElementData(Caption);
			ctxt.WriteElementData(Visible);
			// Reserved for future extensions
			ctxt.WriteElementData((ushort)0xFFFF);
			ctxt.WriteElementData((ushort)0xFFFF);
			ctxt.WriteElementData((ushort)0xFFFF);
			ctxt.WriteElementData((ushort)0xFFFF);
			
			ctxt.WriteElementData(SymbolLeft);
			ctxt.WriteElementData(SymbolRight);
			ctxt.WriteElementData(MarkingLeft);
			ctxt.WriteElementData(MarkingRight);
			ctxt.WriteElementData((byte)ViewMode);
			ctxt.WriteElementData((byte)ControlPhilosophy);
			// Create peeks at this byte at a fixed offset to decide which subclass to build.
			ctxt.WriteElementData((byte)SubFunction);
			ctxt.WriteElementData(Value);
			// Scene numbers 1..64 are stored zero-based as 0..63. For example, scene 1 is written
			// as 0. LoadFromImage adds the 1 back.
			ctxt.WriteElementData((byte)(SceneNumber-1));
			ctxt.WriteElementData(PageID);
			ctxt.WriteElementData(BrowserLink);
			ctxt.WriteElementData(m_boStateComObjectVisible);
			ctxt.WriteElementData(Lockable);
			// Reserved
			ctxt.WriteElementData((ushort)0xFFFF);
			ctxt.WriteElementData((byte)LockBehavior);
			ctxt.WriteElementData(SendOnUnlock);

			// compile the list of physical external object indices
			ushort usAddressesIdx, usAddressLen;
			// Only visible objects are written, so the function and lock settings written above
			// decide which objects appear in the image. LoadFromImage reads against the same
			// visible set.
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out usAddressesIdx, out usAddressLen);
			ctxt.WriteElementData(usAddressesIdx);
			ctxt.WriteElementData(usAddressLen);

			ctxt.PatchElementSize(iLengthPos);
		}
		
		/// <summary>
		/// Retrieves the element state from an image representation.
		/// </summary>
		/// <param name="ctxt"></param>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// This flag stays off for the whole load. The ViewMode setter calls
			// SetSymbolTextDefaultValues after the symbols and markings have already been read
			// from the image. The flag is switched back on only after the last field.
			m_boEnableSetSymbolTextDefaultValues = false;

			// Read the element caption.
			Caption = ctxt.ReadElementDataTextRef();
			Visible = ctxt.ReadElementDataBool();
			// skip reserved words
			ctxt.ReadElementDataSize();
			ctxt.ReadElementDataPoint();
			
			SymbolLeft = ctxt.ReadElementDataSymbolRef();
			SymbolRight = ctxt.ReadElementDataSymbolRef();
			MarkingLeft = ctxt.ReadElementDataTextRef();
			MarkingRight = ctxt.ReadElementDataTextRef();
			// ViewMode is assigned after the symbols and markings. Its setter triggers the default
			// symbol and text logic, which is why the flag above is off.
			ViewMode = (ViewMode)ctxt.ReadElementDataByte();
			// The fields are read in the same order CreateImage wrote them. Any change to one side
			// must be made on the other.
			ControlPhilosophy = (ButtonControlPhilosophy)ctxt.ReadElementDataByte();
			SubFunction = (ButtonFunction)ctxt.ReadElementDataByte();
			Value = ctxt.ReadElementDataByte();
			// The byte is stored zero-based. For example, 0 becomes scene 1. A stored value above
			// 63 gives a number outside 1..64, which the setter reports as out of range.
			SceneNumber = (byte)(ctxt.ReadElementDataByte() + 1);
			PageID = ctxt.ReadElementDataPageRef();
			BrowserLink = ctxt.ReadElementDataTextRef();
			// The byte is always read to keep the stream position aligned. It is applied only to
			// function buttons.
			bool boStateComObjectVisible = ctxt.ReadElementDataBool();
			if (this is FunctionButton)
				((FunctionButton)this).StateComObjectVisible = boStateComObjectVisible;
			// Going through the setter means the lock object's association check runs during load
			// as well.
			Lockable = ctxt.ReadElementDataBool();
			// skip reserved bytes
			ctxt.ReadElementDataWord();
			LockBehavior = (LockBehavior)ctxt.ReadElementDataByte();
			SendOnUnlock = ctxt.ReadElementDataBool();
			// Read the list of external objects, one per element
			ushort usAddressesIdx = ctxt.ReadElementDataWord();
			ushort usAddressesLen = ctxt.ReadElementDataWord();
			// The group address block is resolved against the objects that are visible after the
			// function and lock settings above have been loaded.
			ctxt.ReadCommunicationObjects(VisibleCommunicationObjects, usAddressesIdx, usAddressesLen);

			// Symbol and text defaults are enabled again only after every field, including the
			// communication objects, has been read.
			m_boEnableSetSymbolTextDefaultValues = true;
		}

		#endregion

		/// <summary>
		/// Implements checks for this object type.
		/// </summary>
		/// <param name="clResult">Interface for reporting errors and warnings</param>
		public override void Check(ICheckResult clResult, Device.CheckOptions enOptions)
		{
			// Step 1 - Check for existence of marking and scene number(s)
			Element clPage = Parent;
			// Walk up through containers to the enclosing page so its caption can be named in
			// messages. The page may be null.
			while (clPage != null && !(clPage is Page))
				clPage = clPage.Parent;

			// get the name of the container if there is a container otherwise this element is the container
			TextRef clContainerCaption = Parent is Container ? Parent.Caption : Caption;
			
			Root clRoot = Root;
			if (MainFunction == ButtonMainFunction.SceneOld)
			{
				// if new then error since this is a big mistake and in that case this object hsa to be deleted
				if (clRoot.GeneralSettings.ScenePhilosophy != ScenePhilosophy.OldConcept)
					clResult.ReportError(CheckSeverity.Error, this, string.Format(ResFactory.ResourceManager.GetString("Check_ButtonWrongSceneConcept"),
						clPage != null?clRoot.Device.TextResourceManager.GetText(clPage.Caption, LanguageCode.NoLanguage):"",
						clRoot.Device.TextResourceManager.GetText(clContainerCaption, LanguageCode.NoLanguage)));
				
				// retrieve scene count
				int nSceneCount = 0;
				if (clRoot.NonVisualFunctionsPage != null)
				{
					SceneModule clLogicStateModule = (SceneModule)clRoot.NonVisualFunctionsPage.Children[typeof(SceneModule)];
					if (clLogicStateModule != null)
						nSceneCount = clLogicStateModule.Children.GetCountOfType(typeof(Scene));
				}
				
				// Provided functions must fit in the number of scenes that are defined.
				if (((int)SubFunction & 0x0F) >= nSceneCount)
					clResult.ReportError(CheckSeverity.Error, this, string.Format(ResFactory.ResourceManager.GetString("Check_ButtonSceneNotDefined"),
						clPage != null?clRoot.Device.TextResourceManager.GetText(clPage.Caption, LanguageCode.NoLanguage):"",
						clRoot.Device.TextResourceManager.GetText(clContainerCaption, LanguageCode.NoLanguage), ((int)SubFunction & 0x0F)+1));
			}
			else if (MainFunction == ButtonMainFunction.SceneNew)
			{
				if (clRoot.GeneralSettings.ScenePhilosophy != ScenePhilosophy.NewConcept)
					clResult.ReportError(CheckSeverity.Error, this, string.Format(ResFactory.ResourceManager.GetString("Check_ButtonWrongSceneConcept"),
						clPage != null?clRoot.Device.TextResourceManager.GetText(clPage.Caption, LanguageCode.NoLanguage):"",
						clRoot.Device.TextResourceManager.GetText(clContainerCaption, LanguageCode.NoLanguage)));
			}

			// The base checks run after the button-specific ones.
			base.Check(clResult, enOptions);
		}

		// Is required to serialize the PageID property since it dependes on the association with navigation pages,
		// and that association is found by the root object when the information is needed.
		private bool ShouldSerializePageID()
		{
			// Null and empty page refs are not serialized. ResetPageID then restores an empty ref,
			// which means back to the previous page.
			return PageID != null && !PageID.IsEmpty;
		}

		private void ResetPageID()
		{
			PageID = new PageRef();
		}

		/// <summary>
		/// Returns default symbol/marking values for the different button symbol configurations
		/// </summary>
		protected void GetDefaultSymbolMarking(out SymbolRef clSymbolLeft, out TextRef clMarkingLeft,  out SymbolRef clSymbolRight, out TextRef clMarkingRight)
		{
			// by default nothing is returned
			clSymbolLeft = new SymbolRef();
			clMarkingLeft = new TextRef();
			clSymbolRight = new SymbolRef();
			clMarkingRight = new TextRef();

			// Defaults exist only for switch, dim and blinds. Every other function gets empty
			// references.
			switch (MainFunction)
			{
				case ButtonMainFunction.Switch:
					// A one-button switch fills only the left side, chosen by sub function. A
					// two-button switch fills both sides with on and off.
					if (ControlPhilosophy == ButtonControlPhilosophy.OneButton)
					{
						switch (SubFunction)
						{
							case ButtonFunction.SwitchToggle:
								if (ViewMode == ViewMode.Symbol)
									clSymbolLeft = new SymbolRef(0);
								else
									clMarkingLeft = GetLocalizedDefaultText("Default_MarkingOnOff");
								break;

							case ButtonFunction.SwitchOn:
								if (ViewMode == ViewMode.Symbol)
									clSymbolLeft = new SymbolRef(1);
								else
									clMarkingLeft = GetLocalizedDefaultText("Default_MarkingOn");
								break;

							case ButtonFunction.SwitchOff:
								if (ViewMode == ViewMode.Symbol)
									clSymbolLeft = new SymbolRef(2);
								else
									clMarkingLeft = GetLocalizedDefaultText("Default_MarkingOff");
								break;

							case ButtonFunction.PushOnReleaseOff:
								if (ViewMode == ViewMode.Symbol)
									clSymbolLeft = new SymbolRef(0);
								else
									clMarkingLeft = GetLocalizedDefaultText("Default_MarkingOnOff");
								break;

							case ButtonFunction.PushOffReleaseOn:
								if (ViewMode == ViewMode.Symbol)
									clSymbolLeft = new SymbolRef(0);
								else
									clMarkingLeft = GetLocalizedDefaultText("Default_MarkingOffOn");
								break;
						}
					}
					else
					{
						if (ViewMode == ViewMode.Symbol)
						{
							clSymbolLeft = new SymbolRef(1);
							clSymbolRight = new SymbolRef(2);
						}
						else
						{
							clMarkingLeft = GetLocalizedDefaultText("Default_MarkingOn");
							clMarkingRight = GetLocalizedDefaultText("Default_MarkingOff");
						}
					}
					break;

				case ButtonMainFunction.Dim:
					if (ViewMode == ViewMode.Symbol)
					{
						clSymbolLeft = new SymbolRef(3);
						clSymbolRight = new SymbolRef(4);
					}
					else
					{
						clMarkingLeft = GetLocalizedDefaultText("Default_MarkingBrighter");
						clMarkingRight = GetLocalizedDefaultText("Default_MarkingDarker");
					}
					break;

				case ButtonMainFunction.Blinds:
					if (ViewMode == ViewMode.Symbol)
					{
						clSymbolLeft = new SymbolRef(5);
						clSymbolRight = new SymbolRef(6);
					}
					else
					{
						clMarkingLeft = GetLocalizedDefaultText("Default_MarkingUp");
						clMarkingRight = GetLocalizedDefaultText("Default_MarkingDown");
					}
					break;
			}
		}

		private SymbolRef GetDefaultSymbolLeft()
		{
			SymbolRef clTmpRef1;
			TextRef clTmpRef2, clTmpRef3;
			SymbolRef clTmpRef4;
			// The out parameters are symbol left, marking left, symbol right, marking right. Here
			// the second and fourth locals receive the markings.
			GetDefaultSymbolMarking(out clTmpRef1, out clTmpRef2, out clTmpRef4, out clTmpRef3);
			return clTmpRef1;
		}

		private bool ShouldSerializeSymbolLeft()
		{
			// A value is serialized when it differs from the default computed from the current
			// function, philosophy and view mode. The comparison uses ToUInt16 values.
			return m_clSymbolLeft == null || m_clSymbolLeft.ToUInt16() != GetDefaultSymbolLeft().ToUInt16();
		}

		private void ResetSymbolLeft()
		{
			SymbolLeft = GetDefaultSymbolLeft();
		}

		private TextRef GetDefaultMarkingLeft()
		{
			SymbolRef clTmpRef1;
			SymbolRef clTmpRef2;
			TextRef clTmpRef3, clTmpRef4;
			// The third local receives the left marking.
			GetDefaultSymbolMarking(out clTmpRef1, out clTmpRef3, out clTmpRef2, out clTmpRef4);
			return clTmpRef3;
		}

		private bool ShouldSerializeMarkingLeft()
		{
			return m_clMarkingLeft.ToUInt16() != GetDefaultMarkingLeft().ToUInt16();
		}

		private void ResetMarkingLeft()
		{
			MarkingLeft = GetDefaultMarkingLeft();
		}

		private SymbolRef GetDefaultSymbolRight()
		{
			SymbolRef clTmpRef1, clTmpRef2;
			TextRef clTmpRef3, clTmpRef4;
			// The third argument receives the right symbol, which is returned.
			GetDefaultSymbolMarking(out clTmpRef1, out clTmpRef3, out clTmpRef2, out clTmpRef4);
			return clTmpRef2;
		}

		private bool ShouldSerializeSymbolRight()
		{
			return m_clSymbolRight == null || m_clSymbolRight.ToUInt16() != GetDefaultSymbolRight().ToUInt16();
		}

		private void ResetSymbolRight()
		{
			SymbolRight = GetDefaultSymbolRight();
		}

		private TextRef GetDefaultMarkingRight()
		{
			SymbolRef clTmpRef1, clTmpRef2;
			TextRef clTmpRef3, clTmpRef4;
			// The fourth argument receives the right marking.
			GetDefaultSymbolMarking(out clTmpRef1, out clTmpRef3, out clTmpRef2, out clTmpRef4);
			return clTmpRef4;
		}

		private bool ShouldSerializeMarkingRight()
		{
			return m_clMarkingRight.ToUInt16() != GetDefaultMarkingRight().ToUInt16();
		}

		private void ResetMarkingRight()
		{
			MarkingRight = GetDefaultMarkingRight();
		}
		
		#region Serialization

		/// <summary>
		/// Constructor for serialization
		/// </summary>
		protected Button(System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext)
			: base(clInfo, clContext)
		{
		}

		#endregion
	}
}
