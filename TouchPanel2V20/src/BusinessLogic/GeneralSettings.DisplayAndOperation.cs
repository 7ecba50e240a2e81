/*
 * Holds the display, signal, date/time, button and password settings of GeneralSettings as
 * properties for a property editor. The attributes give each property its localized label,
 * category, sort order and designer default. Each setter ignores a value equal to the current one.
 * Otherwise it keeps the old value, stores the new one and calls PropertyChanged with both.
 * Setters that change visibility, associations or other elements do this inside an undo
 * transaction, which is committed on success or ended with false before the exception is rethrown.
 * KNXTimeMaster also rewrites the first two external communication objects, and ScenePhilosophy
 * updates sibling timers and removes any scene module from the parent page.
 */
using System;
using Ixlavik.TouchPanel2V20.Utilities;
using System.Drawing.Design;
using Ixlavik.TouchPanel2V20.ResourceFactory;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Description of GeneralSettings.
	/// </summary>
	public partial class GeneralSettings : Element
	{
		#region Properties

		// CommissioningProperties
 		#region Display
		//*** Display, Orientation, Brightnesses ***
		/// <summary>
 		/// Description of LargeFontStyle
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_LargeFontStyle", "3|PropCategory_Font")]
		[DisplayOrder(308)]
		[System.ComponentModel.DefaultValue(FontStyle.Standard)]		
		public FontStyle LargeFontStyle
		{
			get {return m_enLargeFontStyle;}
			set 
			{
				// Equal assignments are ignored, so PropertyChanged is raised only on a real
				// change. The plain setters in this file all use the same sequence: compare, keep
				// the old value, store, notify.
				if(value != m_enLargeFontStyle)
				{
					FontStyle oldValue = m_enLargeFontStyle;
					m_enLargeFontStyle = value;
					// Notification happens after the field is updated, so a listener that reads
					// LargeFontStyle sees the new value, while oldValue still carries the previous
					// one.
					PropertyChanged("LargeFontStyle", oldValue, m_enLargeFontStyle);
				}
			}
		}
		
		/// <summary>
 		/// Description of Orientation
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_Orientation", "4|PropCategory_Display")]
		[DisplayOrder(400)]
		[System.ComponentModel.DefaultValue(Orientation.Twelve)]		
		public Orientation Orientation
		{
			get {return m_enOrientation;}
			set 
			{
				// Same compare-then-notify sequence as LargeFontStyle; the Twelve default comes
				// only from the DefaultValue attribute, which does not initialise the field
				// itself.
				if(value != m_enOrientation)
				{
					Orientation oldValue = m_enOrientation;
					m_enOrientation = value;
					PropertyChanged("Orientation", oldValue, m_enOrientation);
				}
			}
		}

		
		/// <summary>
		/// Read only property to get information whether Orientation is portrait.
		/// </summary>		
		[System.ComponentModel.Browsable(false)]
		public bool OrientationIsPortrait
		{
			// Portrait means exactly Three or Nine; any other value, including the default Twelve,
			// gives false.
			get {return (this.Orientation == Orientation.Three || this.Orientation == Orientation.Nine); }				
		}
		/// <summary>
		/// Read only property to get information whether Orientation is landscape.
		/// </summary>		
		[System.ComponentModel.Browsable(false)]
		public bool OrientationIsLandscape
		{
			// Landscape means exactly Twelve or Six, so for these four values exactly one of
			// OrientationIsPortrait and OrientationIsLandscape is true; a value outside them makes
			// both false. Browsable(false) keeps both derived flags out of the property grid.
			get {return (this.Orientation == Orientation.Twelve || this.Orientation == Orientation.Six); }				
		}
		
		/// <summary>
 		/// Description of BrightnessActive
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_BrightnessActive", "4|PropCategory_Display")]
		[DisplayOrder(401)]
		[System.ComponentModel.DefaultValue((byte)80)]		
		[Range((byte)20, (byte)100)]
		public byte BrightnessActive
		{
			get {return m_bBrightnessActive;}
			set 
			{
				// The accepted range 20..100 matches the Range attribute; for example, 10 or 120
				// is reported. The setter does not return after reporting, so whether such a value
				// is stored depends on whether ReportPropertyOutOfRange returns.
				if(value < 20 || value > 100)
				{
					ReportPropertyOutOfRange("BrightnessActive", value);
				}
				// The change check runs after the range check, so re-assigning the current value
				// is still range-checked but raises no notification.
				if(value != m_bBrightnessActive)
				{
					byte oldValue = m_bBrightnessActive;
					m_bBrightnessActive = value;
					PropertyChanged("BrightnessActive", oldValue, m_bBrightnessActive);
				}
			}
		}
		
		/// <summary>
 		/// Description of BrightnessStandBy
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_BrightnessStandBy", "4|PropCategory_Display")]
		[DisplayOrder(404)]
		[System.ComponentModel.DefaultValue((byte)50)]		
		[Range((byte)0, (byte)100)]
		public byte BrightnessStandBy
		{
			get {return m_bBrightnessStandBy;}
			set 
			{
				// Only the upper bound is tested because a byte cannot be below 0, which matches
				// Range(0, 100); for example, 101 is reported and 0 is accepted silently.
				if(value > 100)
				{
					ReportPropertyOutOfRange("BrightnessStandBy", value);
				}

				if(value != m_bBrightnessStandBy)
				{
					byte oldValue = m_bBrightnessStandBy;
					m_bBrightnessStandBy = value;
					PropertyChanged("BrightnessStandBy", oldValue, m_bBrightnessStandBy);
				}
			}
		}
		
		/// <summary>
 		/// Description of StandByTimeout
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_StandByTimeout", "4|PropCategory_Display")]
		[DisplayOrder(403)]
		[System.ComponentModel.DefaultValue(StandByTimeout.After5Minutes)]		
		public StandByTimeout StandByTimeout
		{
			get {return m_enStandByTimeout;}
			set 
			{
				// Plain compare, store and notify with no undo transaction, because this property
				// affects no visibility.
				if(value != m_enStandByTimeout)
				{
					StandByTimeout oldValue = m_enStandByTimeout;
					m_enStandByTimeout = value;
					PropertyChanged("StandByTimeout", oldValue, m_enStandByTimeout);
				}
			}
		}

		/// <summary>
 		/// Description of StandByMode
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_StandByMode", "4|PropCategory_Display")]
		[DisplayOrder(402)]

		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(StandByMode.DisplayOff)]		
		public StandByMode StandByMode
		{
			get {return m_enStandByMode;}
			set
			{
				// Only a real change gets past this test, so re-selecting NoStandBy does not show
				// the warning again.
				if(value != m_enStandByMode)
				{
					//warn user
					if (value == StandByMode.NoStandBy)
						if (CheckPasswordProtection() && System.Windows.Forms.MessageBox.Show(ResFactory.ResourceManager.GetString("Message_StandByWarning"), ResFactory.ResourceManager.GetString("Message_UserWarning"), System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
							return;
					
					// This line is reached only after the warning has passed. A cancelled warning
					// therefore returns before any undo transaction is opened, leaving the field,
					// the undo history and the notifications untouched. The warning appears only
					// for NoStandBy, and because of the && it is shown only when
					// CheckPasswordProtection returns true.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						StandByMode oldValue = m_enStandByMode;
						m_enStandByMode = value;
						PropertyChanged("StandByMode", oldValue, m_enStandByMode);
						// The visibility refresh follows PropertyChanged, as the
						// AffectsPropertyVisibility attribute requires, so dependent properties
						// are re-evaluated against the new mode.
						PropertyVisibilityChanged();
						
						// The transaction is committed with true only after the field, the change
						// notification and the visibility refresh have all succeeded.
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						// On any exception the transaction is ended with false, and the bare throw
						// rethrows the original exception with its stack trace.
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of StandByPicture
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_StandByPicture", "4|PropCategory_Display")]
		[DisplayOrder(405)]
		public SlideshowImgRef StandByPicture
		{
			get {return m_clStandByPicture;}
			set 
			{
				// SlideshowImgRef is compared with its != operator, which is reference inequality
				// unless the type overloads it; a null value is accepted and stored like any
				// other.
				if(value != m_clStandByPicture)
				{
					SlideshowImgRef oldValue = m_clStandByPicture;
					m_clStandByPicture = value;
					PropertyChanged("StandByPicture", oldValue, m_clStandByPicture);
				}
			}
		}
		
		/// <summary>
 		/// Description of StandByPictureChangeDelay
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_StandByPictureChangeDelay", "4|PropCategory_Display")]
		[DisplayOrder(406)]
		[System.ComponentModel.DefaultValue((byte)3)]		
		public byte StandByPictureChangeDelay
		{
			get {return m_bStandByPictureChangeDelay;}
			set 
			{
				// No range check is applied: any byte from 0 to 255 is stored. The default of 3
				// exists only in the DefaultValue attribute.
				if(value != m_bStandByPictureChangeDelay)
				{
					byte oldValue = m_bStandByPictureChangeDelay;
					m_bStandByPictureChangeDelay = value;
					PropertyChanged("StandByPictureChangeDelay", oldValue, m_bStandByPictureChangeDelay);
				}
			}
		}
				
		/// <summary>
 		/// Description of WakeUp
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_WakeUp", "4|PropCategory_Display")]
		[DisplayOrder(410)]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool WakeUp
		{
			get {return m_boWakeUp;}
			set 
			{
				if(value != m_boWakeUp)
				{
					// The undo transaction groups the association check, the field change and both
					// visibility refreshes into one undoable step.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						// Associations are checked against the new value before the field changes.
						// If the check throws, WakeUp keeps its old value and the catch block ends
						// the transaction with false.
						CheckOkToDeleteAssociations("WakeUp", value);
						bool oldValue = m_boWakeUp;
						m_boWakeUp = value;
						PropertyChanged("WakeUp", oldValue, m_boWakeUp);
						PropertyVisibilityChanged();
						// The communication-object refresh matches the
						// AffectsCommunicationObjectVisibility attribute and runs after the
						// property refresh, both seeing the new value.
						CommunicationObjectVisibilityChanged();
						
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of WakeUpLockable
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_WakeUpLockable", "4|PropCategory_Display")]
		[DisplayOrder(411)]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool WakeUpLockable
		{
			get {return m_boWakeUpLockable;}
			set 
			{
				if(value != m_boWakeUpLockable)
				{
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						// Same order as WakeUp: check associations for the new value, store,
						// notify, refresh property and communication-object visibility, then
						// commit.
						CheckOkToDeleteAssociations("WakeUpLockable", value);
						bool oldValue = m_boWakeUpLockable;
						m_boWakeUpLockable = value;
						PropertyChanged("WakeUpLockable", oldValue, m_boWakeUpLockable);
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of Presence
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_Presence", "4|PropCategory_Display")]
		[DisplayOrder(420)]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility()]
		[System.ComponentModel.DefaultValue(Presence.Inactive)]		
		public Presence Presence
		{
			get {return m_enPresence;}
			set 
			{
				if(value != m_enPresence)
				{					
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						// The association check receives the Presence enum value as it will be
						// stored, before the field is assigned.
						CheckOkToDeleteAssociations("Presence", value);
						Presence oldValue = m_enPresence;
						m_enPresence = value;
						PropertyChanged("Presence", oldValue, m_enPresence);
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}

				
		/// <summary>
 		/// Description of PresenceLockable
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_PresenceLockable", "4|PropCategory_Display")]
		[DisplayOrder(421)]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool PresenceLockable
		{
			get {return m_boPresenceLockable;}
			set 
			{
				if(value != m_boPresenceLockable)
				{
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						// Same transactional sequence as the other lockable flag, WakeUpLockable.
						CheckOkToDeleteAssociations("PresenceLockable", value);
						bool oldValue = m_boPresenceLockable;
						m_boPresenceLockable = value;
						PropertyChanged("PresenceLockable", oldValue, m_boPresenceLockable);
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of DisplayStandByMode
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_DisplayStandByMode", "4|PropCategory_Display")]
		[DisplayOrder(430)]
		[AffectsCommunicationObjectVisibility()]
		[System.ComponentModel.DefaultValue(DisplayStandByOff.None)]		
		public DisplayStandByOff DisplayStandByMode
		{
			get {return m_enDisplayStandByMode;}
			set 
			{
				if(value != m_enDisplayStandByMode)
				{
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						// Unlike its neighbours, this property refreshes only communication-object
						// visibility and not property visibility, matching its single visibility
						// attribute.
						CheckOkToDeleteAssociations("DisplayStandByMode", value);
						DisplayStandByOff oldValue = m_enDisplayStandByMode;
						m_enDisplayStandByMode = value;
						PropertyChanged("DisplayStandByMode", oldValue, m_enDisplayStandByMode);
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of NightReduction
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_NightReduction", "4|PropCategory_Display")]
		[DisplayOrder(440)]
		[AffectsPropertyVisibility()]
		[AffectsCommunicationObjectVisibility()]
		[System.ComponentModel.DefaultValue(NightReduction.None)]		
		public NightReduction NightReduction
		{
			get {return m_enNightReduction;}
			set 
			{
				if(value != m_enNightReduction)
				{
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						// Same transactional sequence as Presence: associations are checked for
						// the new value before it is stored.
						CheckOkToDeleteAssociations("NightReduction", value);
						NightReduction oldValue = m_enNightReduction;
						m_enNightReduction = value;
						PropertyChanged("NightReduction", oldValue, m_enNightReduction);
						PropertyVisibilityChanged();
						CommunicationObjectVisibilityChanged();
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of BrightnessNightReduction
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_BrightnessNightReduction", "4|PropCategory_Display")]
		[DisplayOrder(442)]
		[Range((byte)20, (byte)100)]
		[System.ComponentModel.DefaultValue((byte)50)]		
		public byte BrightnessNightReduction
		{
			get {return m_bBrightnessNightReduction;}
			set 
			{
				// Range 20..100 as for BrightnessActive, checked before the change test; the
				// setter does not return after reporting.
				if(value < 20 || value > 100)
				{
					ReportPropertyOutOfRange("BrightnessNightReduction", value);
				}

				if(value != m_bBrightnessNightReduction)
				{
					byte oldValue = m_bBrightnessNightReduction;
					m_bBrightnessNightReduction = value;
					PropertyChanged("BrightnessNightReduction", oldValue, m_bBrightnessNightReduction);
				}
			}
		}
		#endregion
		
		#region Signal
		/// <summary>
 		/// Description of ButtonFeedback
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_ButtonFeedback", "5|PropCategory_Signal")]
		[DisplayOrder(500)]
		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool ButtonFeedback
		{
			get {return m_boButtonFeedback;}
			set 
			{
				// object.Equals boxes both bools and compares their values, so the result is the
				// same as comparing them with !=.
				if(!object.Equals(value, m_boButtonFeedback))
				{
					// This flag affects property visibility, so the change and the refresh are
					// grouped in one undo transaction.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boButtonFeedback;
						m_boButtonFeedback = value;
						PropertyChanged("ButtonFeedback", oldValue, m_boButtonFeedback);
						PropertyVisibilityChanged();
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}				
			}
		}
		
		/// <summary>
 		/// Description of ButtonFeedbackVolume
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_ButtonFeedbackVolume", "5|PropCategory_Signal")]
		[DisplayOrder(501)]
		[System.ComponentModel.DefaultValue(Volume.Volume40)]		
		public Volume ButtonFeedbackVolume
		{
			get {return m_enButtonFeedbackVolume;}
			set 
			{
				// Volume is compared with object.Equals, which compares the two enum values; an
				// equal value raises no notification.
				if(!object.Equals(value, m_enButtonFeedbackVolume))
				{
					Volume oldValue = m_enButtonFeedbackVolume;
					m_enButtonFeedbackVolume = value;
					PropertyChanged("ButtonFeedbackVolume", oldValue, m_enButtonFeedbackVolume);
				}
			}
		}

		#endregion
		
		#region Date/Time
		
		/// <summary>
 		/// Description of ClockViewMode
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_ClockViewMode", "6|PropCategory_DateTime")]
		[DisplayOrder(600)]
		[System.ComponentModel.DefaultValue(ClockViewMode.TimeOnly)]		
		public ClockViewMode ClockViewMode
		{
			get {return m_enClockViewMode;}
			set 
			{
				// Plain compare, store and notify, without an undo transaction.
				if(!object.Equals(value, m_enClockViewMode))
				{
					ClockViewMode oldValue = m_enClockViewMode;
					m_enClockViewMode = value;
					PropertyChanged("ClockViewMode", oldValue, m_enClockViewMode);
				}
			}
		}
		
		/// <summary>
 		/// Description of AutomaticSummerWinterAdjust
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_AutomaticSummerWinterAdjust", "6|PropCategory_DateTime")]
		[DisplayOrder(601)]
		[System.ComponentModel.DefaultValue(true)]		
		public bool AutomaticSummerWinterAdjust
		{
			get {return m_boAutomaticSummerWinterAdjust;}
			set 
			{
				// Plain compare, store and notify; true is only the designer default from the
				// attribute.
				if(!object.Equals(value, m_boAutomaticSummerWinterAdjust))
				{
					bool oldValue = m_boAutomaticSummerWinterAdjust;
					m_boAutomaticSummerWinterAdjust = value;
					PropertyChanged("AutomaticSummerWinterAdjust", oldValue, m_boAutomaticSummerWinterAdjust);
				}
			}
		}
		
		/// <summary>
 		/// Description of TimeSynchronisation
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_TimeSynchronisation", "6|PropCategory_DateTime")]
		[DisplayOrder(602)]
		[System.ComponentModel.DefaultValue(false)]		
		public bool TimeSynchronisation
		{
			get {return m_boTimeSynchronisation;}
			set 
			{
				// Plain compare, store and notify, with no side effects on communication objects.
				if(!object.Equals(value, m_boTimeSynchronisation))
				{
					bool oldValue = m_boTimeSynchronisation;
					m_boTimeSynchronisation = value;
					PropertyChanged("TimeSynchronisation", oldValue, m_boTimeSynchronisation);
				}
			}
		}
		
		/// <summary>
 		/// Description of KNXTimeMaster
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_KNXTimeMaster", "6|PropCategory_DateTime")]
		[DisplayOrder(603)]

		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		
		public bool KNXTimeMaster
		{
			get {return m_boKNXTimeMaster;}
			set 
			{
				if(!object.Equals(value, m_boKNXTimeMaster))
				{
					// One transaction covers the flag and the rewrite of the two external
					// communication objects, so both can be undone together.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boKNXTimeMaster;
						m_boKNXTimeMaster = value;
						PropertyChanged("KNXTimeMaster", oldValue, m_boKNXTimeMaster);
						
						// Only indexes 0 and 1 of ExternalCommunicationObjects are touched, so the
						// collection must have at least two entries. An index exception here ends
						// the transaction with false and is rethrown.
						for (int i = 0; i<2; ++i)
						{
							// In each chained assignment the default flag is set first and the
							// property gets the same value. When KNXTimeMaster is true, writing is
							// disabled and transmission enabled; when it is false, the reverse.
							// Write and transmission therefore always end up opposite.
							ExternalCommunicationObjects[i].WriteEnabled = ExternalCommunicationObjects[i].m_boDefaultWriteEnabled = !m_boKNXTimeMaster;
							ExternalCommunicationObjects[i].TransmissionEnabled = ExternalCommunicationObjects[i].m_boDefaultTransmissionEnabled = m_boKNXTimeMaster;
							// The display function is reset to each object's default internal
							// display function, whichever way the flag changed.
							ExternalCommunicationObjects[i].DisplayFunction = ExternalCommunicationObjects[i].DefaultInternalDisplayFunction;
						}
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of TimeDateAutoSend
	 	/// </summary>
		[LocalizedText(">ElementGeneralSettings_TimeDateAutoSend", "6|PropCategory_DateTime")]
		[DisplayOrder(604)]
		[System.ComponentModel.DefaultValue(TimeDateAutoSend.OncePerDay)]		
		public TimeDateAutoSend TimeDateAutoSend
		{
			get {return m_enTimeDateAutoSend;}
			set 
			{
				// Plain compare, store and notify; OncePerDay is only the designer default.
				if(!object.Equals(value, m_enTimeDateAutoSend))
				{
					TimeDateAutoSend oldValue = m_enTimeDateAutoSend;
					m_enTimeDateAutoSend = value;
					PropertyChanged("TimeDateAutoSend", oldValue, m_enTimeDateAutoSend);
				}
			}
		}
		#endregion
		
		#region Buttons Tab
		
		/// <summary>
 		/// Description of ScenePhilosophy
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_ScenePhilosophy", "7|PropCategory_Buttons")]
		[DisplayOrder(700)]
		[System.ComponentModel.DefaultValue(ScenePhilosophy.NewConcept)]		
		[AffectsCommunicationObjectVisibility()]
		public ScenePhilosophy ScenePhilosophy
		{
			get { return m_enScenePhilosophy; }
			set 
			{
				// There is no undo transaction here. The association check runs before the field
				// changes, so if it throws, the field stays as it was.
				if(value != m_enScenePhilosophy)
				{
					CheckOkToDeleteAssociations("ScenePhilosophy", value);
					ScenePhilosophy oldValue = m_enScenePhilosophy;
					m_enScenePhilosophy = value;
					PropertyChanged("ScenePhilosophy", oldValue, m_enScenePhilosophy);
					
					// if Referenz-Konzept is selected, update every TimerChannel, because
					// suddenly a new ComObj appeared and another one, the "Szene"-ComOj disappeared
					// if the Szene-ComObj disappears, also remove the SceneModule from the Page
					NonVisualFunctionsPage parentPage = (NonVisualFunctionsPage) this.Parent;
					// The explicit cast throws if Parent is some other element type. A null parent
					// skips both the timer refresh and the scene-module removal, leaving only the
					// field change and PropertyChanged.
					if(parentPage != null)
					{
						// Only direct children of the page that are Timer elements are examined,
						// and within them only their direct channels.
						foreach(Element e in parentPage.Children)
						{
							if (e is Timer)
							{
								foreach(Element channel in e.Children)
								{
									// The refresh is called on the timer once for each scene
									// channel it has; for example, a timer with three Scene
									// channels is refreshed three times, and a timer with none is
									// not refreshed.
									if (channel is TimerChannel && ((TimerChannel)channel).Function == TimeChannelFunc.Scene)
									{
									// Update visibility in Create ... and Develop... mode
									e.CommunicationObjectVisibilityChanged();
									}
								}
							}
						}
						// The scene module is looked up by type and deleted whenever
						// ScenePhilosophy changes, whichever value was chosen; when no such child
						// exists the lookup yields null and nothing is deleted.
						SceneModule sm = (SceneModule) parentPage.Children[typeof(SceneModule)];
						if (sm != null)
						{
							parentPage.DeleteChild(sm);
						}
					}
				}
			}
		}
		
		/// <summary>
 		/// Description of ShutterPhilosophy
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_ShutterPhilosophy", "7|PropCategory_Buttons")]
		[DisplayOrder(710)]
		[System.ComponentModel.DefaultValue(ShutterPhilosophy.EIB)]		
		public ShutterPhilosophy ShutterPhilosophy
		{
			get {return m_enShutterPhilosophy;}
			set 
			{
				// Plain compare, store and notify; EIB is only the designer default from the
				// attribute.
				if(value != m_enShutterPhilosophy)
				{
					ShutterPhilosophy oldValue = m_enShutterPhilosophy;
					m_enShutterPhilosophy = value;
					PropertyChanged("ShutterPhilosophy", oldValue, m_enShutterPhilosophy);
				}
			}
		}
		
		/// <summary>
 		/// Description of ButtonFunctionLeft
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_ButtonFunctionLeft", "7|PropCategory_Buttons")]
		[DisplayOrder(720)]
		[System.ComponentModel.DefaultValue(ButtonFunctionLeft.On)]		
		public ButtonFunctionLeft ButtonFunctionLeft
		{
			get {return m_enButtonFunctionLeft;}
			set 
			{
				// Plain compare, store and notify, with no visibility effect.
				if(value != m_enButtonFunctionLeft)
				{
					ButtonFunctionLeft oldValue = m_enButtonFunctionLeft;
					m_enButtonFunctionLeft = value;
					PropertyChanged("ButtonFunctionLeft", oldValue, m_enButtonFunctionLeft);
				}
			}
		}
		
		/// <summary>
 		/// Description of ButtonOrder
	 	/// </summary>
		[LocalizedText("ElementGeneralSettings_ButtonOrder", "7|PropCategory_Buttons")]
		[DisplayOrder(730)]
		[System.ComponentModel.DefaultValue(ButtonOrder.DownThenRight)]		
		public ButtonOrder ButtonOrder
		{
			get {return m_enButtonOrder;}
			set 
			{
				// Plain compare, store and notify; DownThenRight is only the designer default.
				if(value != m_enButtonOrder)
				{
					ButtonOrder oldValue = m_enButtonOrder;
					m_enButtonOrder = value;
					PropertyChanged("ButtonOrder", oldValue, m_enButtonOrder);
				}
			}
		}
		#endregion
		
		#region Password Protection

		// CaptionPasswordProtection Properties "All"	
		
		/// <summary> 
		/// True if password protection overall is enabled
		/// </summary>
		[LocalizedText("ElementGeneralSettings_PasswordProtectionSystemAll", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(800)]
		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool PasswordProtectionSystemAll
		{
			get { return m_boPasswordProtectionSystemAll; }
			set 
			{
				// This flag governs whether PasswordUserSystemAll is shown, so the change and the
				// visibility refresh share one undo transaction.
				if(!object.Equals(value, m_boPasswordProtectionSystemAll))
				{
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boPasswordProtectionSystemAll;
						m_boPasswordProtectionSystemAll = value;
						PropertyChanged("PasswordProtectionSystemAll", oldValue, m_boPasswordProtectionSystemAll);
						PropertyVisibilityChanged();

						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}				
			}
		}

		/// <summary> 
		/// Password protection, user selection
		/// </summary>
		[LocalizedText(">ElementGeneralSettings_PasswordUserSystemAll", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(801)]
		public UserRef PasswordUserSystemAll
		{
			get 
			{ 
				// The getter never returns null. A null or empty reference is replaced by a new
				// UserRef(0) and written back to the field without a PropertyChanged call, so even
				// a read can change the stored value.
				if (m_clPasswordUserSystemAll==null || m_clPasswordUserSystemAll.IsEmpty)
					m_clPasswordUserSystemAll = new UserRef(0);
				return m_clPasswordUserSystemAll; 
			}
			set 
			{
				// object.Equals is true for the same reference, false when only one side is null,
				// and otherwise defers to UserRef.Equals. Storing null is allowed, and the next
				// read turns it into UserRef(0).
				if(!object.Equals(value, m_clPasswordUserSystemAll))
				{
					UserRef oldValue = m_clPasswordUserSystemAll;
					m_clPasswordUserSystemAll = value;
					PropertyChanged("PasswordUserSystemAll", oldValue, m_clPasswordUserSystemAll);
				}				
			}
		}

		// CaptionPasswordProtection Properties "CommissioningMode"	
		
		/// <summary> 
		/// True if password protection for commissioning mode is enabled
		/// </summary>
		[LocalizedText(">ElementGeneralSettings_PasswordProtectionCommissioning", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(810)]
		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool PasswordProtectionCommissioning
		{
			get { return m_boPasswordProtectionCommissioning; }
			set 
			{
				if(!object.Equals(value, m_boPasswordProtectionCommissioning))
				{
					// Same pattern as PasswordProtectionSystemAll: notify, refresh visibility for
					// the related user property, then commit.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boPasswordProtectionCommissioning;
						m_boPasswordProtectionCommissioning = value;
						PropertyChanged("PasswordProtectionCommissioning", oldValue, m_boPasswordProtectionCommissioning);
						PropertyVisibilityChanged();
						
						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}				
			}
		}

		/// <summary> 
		/// Password protection, user selection
		/// </summary>
		[LocalizedText(">>ElementGeneralSettings_PasswordUserCommissioning", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(811)]
		public UserRef PasswordUserCommissioning
		{
			get 
			{ 
				// Same lazy replacement of a null or empty user by UserRef(0), done silently on
				// read.
				if (m_clPasswordUserCommissioning==null || m_clPasswordUserCommissioning.IsEmpty)
					m_clPasswordUserCommissioning = new UserRef(0);
				return m_clPasswordUserCommissioning; 
			}
			set 
			{
				// Compared with object.Equals, so an equal but distinct UserRef instance raises no
				// notification if UserRef.Equals treats the two as equal.
				if(!object.Equals(value, m_clPasswordUserCommissioning))
				{
					UserRef oldValue = m_clPasswordUserCommissioning;
					m_clPasswordUserCommissioning = value;
					PropertyChanged("PasswordUserCommissioning", oldValue, m_clPasswordUserCommissioning);
				}				
			}
		}
		
		// CaptionPasswordProtection Properties "Display"	
		
		/// <summary> 
		/// True if password protection for development mode, display is enabled
		/// </summary>
		[LocalizedText(">ElementGeneralSettings_PasswordProtectionDisplay", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(820)]
		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool PasswordProtectionDisplay
		{
			get { return m_boPasswordProtectionDisplay; }
			set 
			{
				if(!object.Equals(value, m_boPasswordProtectionDisplay))
				{
					// Same transactional notify-and-refresh sequence as the other password flags.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boPasswordProtectionDisplay;
						m_boPasswordProtectionDisplay = value;
						PropertyChanged("PasswordProtectionDisplay", oldValue, m_boPasswordProtectionDisplay);
						PropertyVisibilityChanged();

						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}				
			}
		}

		/// <summary> 
		/// Password protection, user selection
		/// </summary>
		[LocalizedText(">>ElementGeneralSettings_PasswordUserDisplay", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(821)]
		public UserRef PasswordUserDisplay
		{
			get 
			{ 
				// A null or empty user is replaced by UserRef(0) on read, without notification.
				if (m_clPasswordUserDisplay==null || m_clPasswordUserDisplay.IsEmpty)
					m_clPasswordUserDisplay = new UserRef(0);
				return m_clPasswordUserDisplay; 
			}
			set 
			{
				if(!object.Equals(value, m_clPasswordUserDisplay))
				{
					UserRef oldValue = m_clPasswordUserDisplay;
					m_clPasswordUserDisplay = value;
					PropertyChanged("PasswordUserDisplay", oldValue, m_clPasswordUserDisplay);
				}				
			}
		}

		// CaptionPasswordProtection Properties "Calibration"	
		
		/// <summary> 
		/// True if password protection for development mode, calibration is enabled
		/// </summary>
		[LocalizedText(">ElementGeneralSettings_PasswordProtectionCalibration", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(830)]
		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool PasswordProtectionCalibration
		{
			get {return m_boPasswordProtectionCalibration;}
			set 
			{
				if(!object.Equals(value, m_boPasswordProtectionCalibration))
				{
					// Same transactional notify-and-refresh sequence as the other password flags.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boPasswordProtectionCalibration;
						m_boPasswordProtectionCalibration = value;
						PropertyChanged("PasswordProtectionCalibration", oldValue, m_boPasswordProtectionCalibration);
						PropertyVisibilityChanged();

						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}				
			}
		}

		/// <summary> 
		/// Password protection, user selection
		/// </summary>
		[LocalizedText(">>ElementGeneralSettings_PasswordUserCalibration", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(831)]
		public UserRef PasswordUserCalibration
		{
			get 
			{ 
				// A null or empty user is replaced by UserRef(0) on read, without notification.
				if (m_clPasswordUserCalibration==null || m_clPasswordUserCalibration.IsEmpty)
					m_clPasswordUserCalibration = new UserRef(0);
				return m_clPasswordUserCalibration; 
			}
			set 
			{
				if(!object.Equals(value, m_clPasswordUserCalibration))
				{
					UserRef oldValue = m_clPasswordUserCalibration;
					m_clPasswordUserCalibration = value;
					PropertyChanged("PasswordUserCalibration", oldValue, m_clPasswordUserCalibration);
				}				
			}
		}	
		
		// CaptionPasswordProtection Properties "Signalling"	
		
		/// <summary> 
		/// True if password protection for development mode, KNX IO-Monitor is enabled
		/// </summary>
		[LocalizedText(">ElementGeneralSettings_PasswordProtectionSignalling", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(840)]
		[AffectsPropertyVisibility()]
		[System.ComponentModel.DefaultValue(false)]		
		public bool PasswordProtectionSignalling
		{
			get { return m_boPasswordProtectionSignalling; }
			set 
			{
				if(!object.Equals(value, m_boPasswordProtectionSignalling))
				{
					// Same transactional notify-and-refresh sequence as the other password flags;
					// an exception ends the transaction with false and is rethrown.
					ParentUndoUnit parentUndoUnit = StartUndoTransaction();
					
					try
					{
						bool oldValue = m_boPasswordProtectionSignalling;
						m_boPasswordProtectionSignalling = value;
						PropertyChanged("PasswordProtectionSignalling", oldValue, m_boPasswordProtectionSignalling);
						PropertyVisibilityChanged();

						EndUndoTransaction(parentUndoUnit, true);
					}
					catch(Exception)
					{
						EndUndoTransaction(parentUndoUnit, false);
						throw;
					}
				}				
			}
		}

		/// <summary> 
		/// Password protection, user selection
		/// </summary>
		[LocalizedText(">>ElementGeneralSettings_PasswordUserSignalling", "8|PropCategory_CaptionPasswordProtection")]
		[DisplayOrder(841)]
		public UserRef PasswordUserSignalling
		{
			get 
			{ 
				// A null or empty user is replaced by UserRef(0) on read, without notification, so
				// callers never receive null.
				if (m_clPasswordUserSignalling==null || m_clPasswordUserSignalling.IsEmpty)
					m_clPasswordUserSignalling = new UserRef(0);
				return m_clPasswordUserSignalling; 
			}
			set 
			{
				// A non-equal value, including null, is stored and reported through
				// PropertyChanged with the previous reference as the old value.
				if(!object.Equals(value, m_clPasswordUserSignalling))
				{
					UserRef oldValue = m_clPasswordUserSignalling;
					m_clPasswordUserSignalling = value;
					PropertyChanged("PasswordUserSignalling", oldValue, m_clPasswordUserSignalling);
				}				
			}
		}		
		#endregion
		
		#endregion
    }
}
