#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using System.Runtime.Serialization;
using System.Reflection;
using System.Windows.Forms;

using Ixlavik.TouchPanel2V20.Common;
using Ixlavik.TouchPanel2V20.ResourceFactory;
using Ixlavik.TouchPanel2V20.UIControls;
using Ixlavik.Renlanor.EtsAddIn.Framework;

#if false // unused aliases of types this product does not have
using typeDLogModusId         = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.DLogModusId;
using typeDiaShow_id          = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.DiaShow_id;
using typeScript_id           = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.Script_id;
using typeSwImage_id          = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.SwImage_id;
using typeDLogMsg_id          = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.DLogMsg_id;
using typeImgsrcmode          = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.imgsrcmode;
using typeDiaShowCyclicXXXX   = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.DiaShowXXXX;
using typeDiaShowEventXXXX    = Ixlavik.TouchPanel2V20.BusinessLogic.WallTouchXXXX.DiaShowEventXXXX;
#endif

#endregion

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	#region  GeneralSettings element

	public partial class GeneralSettings : Element
	{
		/// <summary>
		/// Collects linked communication objects that a pending property change would orphan and
		/// asks the user before the change is applied. Only objects that have at least one group
		/// address count, so unlinked objects never trigger a prompt.
		/// </summary>
		private void CheckOkToDeleteAssociations(string strProperty, Object value)
		{
			ArrayList lsTemp = new ArrayList();

			foreach (CommunicationObject clObject in CommunicationObjects)
			{
				if (clObject.GroupAddresses.Length > 0)
				{
					// Each branch casts value to the type of that property; a property name not
					// listed here adds nothing, so no prompt is shown.
					if (strProperty == "WakeUp")
					{
						// Turning WakeUp off orphans both the send and the lock object, since the
						// lock object only makes sense while wake-up exists.
						if (!((bool)value) && ((clObject.Name == "SendActivation")
							|| (clObject.Name == "LockActivation")))
						{
							lsTemp.Add(clObject);
						}
					}
					else if (strProperty == "WakeUpLockable")
					{
						if (!((bool)value) && (clObject.Name == "LockActivation"))
						{
							lsTemp.Add(clObject);
						}
					}
					else if (strProperty == "Presence")
					{
						// Only the Inactive setting removes the presence objects; any other Presence
						// value keeps them.
						if ((((Presence)value) == Presence.Inactive) && ((clObject.Name == "Presence") || (clObject.Name == "LockPresence")))
						{
							lsTemp.Add(clObject);
						}
					}
					else if (strProperty == "PresenceLockable")
					{
						if (!((bool)value) && (clObject.Name == "LockPresence"))
						{
							lsTemp.Add(clObject);
						}
					}
					else if (strProperty == "LanguageRuntimeChangeable")
					{
						if (!((bool)value) && (clObject.Name == "Language"))
						{
							lsTemp.Add(clObject);
						}
					}
					else if (strProperty == "ScenePhilosophy")
					{
					}
					else if (strProperty == "DisplayStandByMode")
					{
						if ((((DisplayStandByOff)value) == DisplayStandByOff.None)
							&& (clObject.Name == "DisplayStandByMode"))
						{
							lsTemp.Add(clObject);
						}
					}
					else if (strProperty == "NightReduction")
					{
						if ((((NightReduction)value) == NightReduction.None)
							&& (clObject.Name == "NightReduction"))
						{
							lsTemp.Add(clObject);
						}
					}
				}
			}

			// Throwing here aborts the property change; when nothing is linked, the change goes
			// through without asking.
			if ((lsTemp.Count > 0)
				&& !OkToDeleteAssociations(
					this, strProperty, (CommunicationObject[])lsTemp.ToArray(typeof(CommunicationObject))))
			{
				throw new OperationAbortedException();
			}
		}

		/// <summary>
		/// ColorScheme gets its own converter and editor in the property grid; all other properties
		/// keep the base descriptor.
		/// </summary>
		protected override void InitElementPropertyDescriptor(ElementPropertyDescriptor clDescr)
		{
			base.InitElementPropertyDescriptor(clDescr);

			if (clDescr.Name == "ColorScheme")
			{
				clDescr.OverrideConverter(new ColorSchemeTypeConverter());
				clDescr.OverrideEditor(new Ixlavik.TouchPanel2V20.UIControls.ColorSchemeEditor());
			}
		}

		/// <summary>
		/// Restricts the enum choices shown for some properties. StandByTimeout hides Never, and
		/// ButtonFunction keeps only values up to SceneRecall, which relies on the enum's
		/// declaration order.
		/// </summary>
		public override TypeConverter.StandardValuesCollection FilterEnumValues(
			Type clEnumType, TypeConverter.StandardValuesCollection clValues)
		{
			TypeConverter.StandardValuesCollection clReturnValue = clValues;

			if (clEnumType == typeof(StandByTimeout))
			{
				ArrayList clFilteredValues = new ArrayList();

				foreach (StandByTimeout enStandByTimeout in clValues)
				{
					if (enStandByTimeout != StandByTimeout.Never)
					{
						clFilteredValues.Add(enStandByTimeout);
					}
				}
				clReturnValue = new TypeConverter.StandardValuesCollection(clFilteredValues);
			}
			else if (clEnumType == typeof(ButtonFunction))
			{
				ArrayList clFilteredValues = new ArrayList();

				foreach (ButtonFunction enButtonValue in clValues)
				{
					if (enButtonValue <= ButtonFunction.SceneRecall)
					{
						clFilteredValues.Add(enButtonValue);
					}
				}
				clReturnValue = new TypeConverter.StandardValuesCollection(clFilteredValues);
			}

			return clReturnValue;
		}

		/// <summary>
		/// Supplies values for fields missing from data saved by older versions. The checks are
		/// cumulative: a version 1 file passes every block below, so a field added in version N
		/// must be handled under "&lt; N". Returning null leaves the field empty; anything not
		/// matched falls through to the base class.
		/// </summary>
		protected override object LoadFieldValueFromOldData(
			SerializationInfo clInfo, byte bSerializeVersion, FieldInfo clField)
		{
			if (bSerializeVersion < 2)
			{
				// The old enum field is converted to the short that the newer field stores.
				if (clField.Name == "m_swColorScheme")
					return (short)(ColorScheme)clInfo.GetValue("m_enColorScheme", typeof(ColorScheme));

				if (clField.Name == "m_boAutomaticSummerWinterAdjust")
					return true;

				if (clField.Name == "m_boTimeSynchronisation")
					return false;

				if (clField.Name == "m_boKNXTimeMaster")
					return false;

				if (clField.Name == "m_enTimeDateAutoSend")
					return BusinessLogic.TimeDateAutoSend.OncePerDay;

				if (clField.Name == "m_clTextConfigurationReadReboot")
					return null;

				if (clField.Name == "m_clTextNoValidConfiguration")
					return null;

				if (clField.Name == "m_clTextDiaShowPicturesStored")
					return null;

				if (clField.Name == "m_clTextInvalidDestinationPath")
					return null;

				if (clField.Name == "m_clTextDestinationPathNotEmpty")
					return null;

				if (clField.Name == "m_clTextDiaShowResolutionWarning")
					return null;

				if (clField.Name == "m_clTextDiaShowReadSuccesfully")
					return null;

				if (clField.Name == "m_clTextConfigurationWrittenToUsb")
					return null;

				if (clField.Name == "m_clTextInvalidBatchFile")
					return null;

				if (clField.Name == "m_clTextDirectoryInsteadOfFile")
					return null;

				if (clField.Name == "m_clCaptionViewModeStandBy")
					return null;

				if (clField.Name == "m_clTextDisplayOff")
					return null;

				if (clField.Name == "m_clTextFixedImage")
					return null;

				if (clField.Name == "m_clTextDiaShow")
					return null;

				if (clField.Name == "m_clTextStandByOff")
					return null;

				if (clField.Name == "m_clCaptionStandByTimeout")
					return null;

				if (clField.Name == "m_clTextMinute")
					return null;

				if (clField.Name == "m_clTextMinutes")
					return null;

				if (clField.Name == "m_clCaptionVolumeAlarmField")
					return null;

				if (clField.Name == "m_clCaptionTimeZone")
					return null;

				if (clField.Name == "m_clCaptionSummerWinterTime")
					return null;

				if (clField.Name == "m_clCaptionTimeSynchronisation")
					return null;

				if (clField.Name == "m_clCaptionApplyButton")
					return null;

				if (clField.Name == "m_clTextTimeZoneSelected")
					return null;

				if (clField.Name == "m_clTextRebootRequired")
					return null;

				if (clField.Name == "m_clTextInvalidDate")
					return null;

				if (clField.Name == "m_clTextHarddisk")
					return null;

				if (clField.Name == "m_clTextFlashcard")
					return null;

				if (clField.Name == "m_clCaptionSwitchingChannel")
					return null;

				if (clField.Name == "m_clCaptionSwitchingTime")
					return null;

				if (clField.Name == "m_clCaptionWeekdays")
					return null;

				if (clField.Name == "m_clCaptionSwitchingValue")
					return null;

				if (clField.Name == "m_clCaptionSceneNr")
					return null;

				if (clField.Name == "m_clCaptionTimeSwitchLocked")
					return null;

				if (clField.Name == "m_clTextSaveChangedValues")
					return null;

				if (clField.Name == "m_clTextDataNotUpToDate")
					return null;

				if (clField.Name == "m_clTextSceneStored")
					return null;

				if (clField.Name == "m_clTextSceneStoring")
					return null;

				if (clField.Name == "m_clTextSceneDeleted")
					return null;

				if (clField.Name == "m_clTextSceneCanceled")
					return null;

				if (clField.Name == "m_clTextReadValues")
					return null;

				if (clField.Name == "m_clTextProgrammingModeActivated")
					return null;

				if (clField.Name == "m_clTextProgrammingModeLeft")
					return null;

				if (clField.Name == "m_clCaptionYesButton")
					return null;

				if (clField.Name == "m_clCaptionNoButton")
					return null;

				if (clField.Name == "m_clCaptionSaveButton")
					return null;

				if (clField.Name == "m_clCaptionEnterPassword")
					return null;

				if (clField.Name == "m_clCaptionReadingSystemInformation")
					return null;

				if (clField.Name == "m_clCaptionWritingSystemInformation")
					return null;

				if (clField.Name == "m_clTextLanguageChanged")
					return null;

				if (clField.Name == "m_clTextLanguageNotChanged")
					return null;

				if (clField.Name == "m_clTextInvalidPassword")
					return null;

				if (clField.Name == "m_clTextBcuReset")
					return null;

				if (clField.Name == "m_clTextBusPowerFail")
					return null;

				if (clField.Name == "m_clTextCleanDisplay")
					return null;

				if (clField.Name == "m_clTextCalibrationDone")
					return null;

				if (clField.Name == "m_clTextWarningScriptExecute")
					return null;

				if (clField.Name == "m_clTextInvalidUrl")
					return null;
			}

			if (bSerializeVersion < 3)
			{
				if (clField.Name == "m_clCaptionNetworkButton")
					return null;

				if (clField.Name == "m_clCaptionIpAddress")
					return null;

				if (clField.Name == "m_clCaptionSubnetMask")
					return null;

				if (clField.Name == "m_clCaptionStandardGateway")
					return null;

				if (clField.Name == "m_clCaptionMacAddress")
					return null;
			}

			if (bSerializeVersion < 4)
			{
				if (clField.Name == "m_enCharacterSetExtended")
					return CharacterSet.Standard;

				if (clField.Name == "m_bSmallFontSize")
					return (byte)11;

				if (clField.Name == "m_enSmallFontStyle")
					return FontStyle.Standard;

				if (clField.Name == "m_bMiddleFontSize")
					return (byte)13;

				if (clField.Name == "m_enMiddleFontStyle")
					return FontStyle.Standard;

				if (clField.Name == "m_bLargeFontSize")
					return (byte)14;

				if (clField.Name == "m_enLargeFontStyle")
					return FontStyle.Standard;
			}

			if (bSerializeVersion < 5)
			{
				if (clField.Name == "m_clFontFile")
					return null;

				if (clField.Name == "m_clFontFileData")
					return null;

				if (clField.Name == "m_boEnableFTPTransfer")
					return false;

				if (clField.Name == "m_boFTPTransfer")
					return false;

				if (clField.Name == "m_clFTPUser")
					return null;

				if (clField.Name == "m_clFTPPassword")
					return null;

				if (clField.Name == "m_clFTPHost")
					return null;

				if (clField.Name == "m_clFTPPort")
					return null;

				if (clField.Name == "m_enDisplayStandByMode")
					return DisplayStandByOff.None;

				if (clField.Name == "m_enNightReduction")
					return BusinessLogic.NightReduction.None;

				if (clField.Name == "m_bBrightnessNightReduction")
					return (byte)50;

				// Derived from the old boolean: a saved true becomes TimeOnly and false becomes
				// None, so older clock visibility is kept.
				if (clField.Name == "m_enClockViewMode")
					return (bool)clInfo.GetValue("m_boViewClock", typeof(bool))
						? BusinessLogic.ClockViewMode.TimeOnly : BusinessLogic.ClockViewMode.None;

				if (clField.Name == "m_boPasswordProtectionEditBrowserLink")
					return false;

				if (clField.Name == "m_clPasswordUserEditBrowserLink")
					return null;

				if (clField.Name == "m_clTextEditBrowserLink")
					return null;

				if (clField.Name == "m_clTextChangeBrowserLinkForAllLanguages")
					return null;

				if (clField.Name == "m_clCaptionModeComfort")
					return null;

				if (clField.Name == "m_clCaptionModeStandBy")
					return null;

				if (clField.Name == "m_clCaptionModeNight")
					return null;

				if (clField.Name == "m_clCaptionModeComfortExtension")
					return null;

				if (clField.Name == "m_clCaptionRoomTemperature")
					return null;

				if (clField.Name == "m_clCaptionState")
					return null;

				if (clField.Name == "m_clCaptionFrostHeatProtection")
					return null;

				if (clField.Name == "m_clCaptionButtonVersions")
					return null;

				if (clField.Name == "m_clCaptionConfigurationVersion")
					return null;

				if (clField.Name == "m_clCaptionApplicationVersion")
					return null;

				if (clField.Name == "m_clCaptionFirmwareBauVersion")
					return null;

				if (clField.Name == "m_clTextCopyApplicationFirmware")
					return null;

				if (clField.Name == "m_clCaptionButtonRestartApplication")
					return null;

				if (clField.Name == "m_clCaptionButtonRebootDevice")
					return null;

				if (clField.Name == "m_clCaptionBrightnessNight")
					return null;
			}

			if (bSerializeVersion < 6)
			{
				if (clField.Name == "m_enNetworkStream")
					return BusinessLogic.NetworkStream.None;

				if (clField.Name == "m_clNetworkStreamURL")
					return null;

				if (clField.Name == "m_boNetworkStreamLockable")
					return null;

				if (clField.Name == "m_enNetworkStreamTimeout")
					return null;

				if (clField.Name == "m_boDoorOpenerActive")
					return null;

				if (clField.Name == "m_enDoorOpenerFunction")
					return ButtonFunction.SwitchToggle;

				if (clField.Name == "m_enDoorOpenerViewMode")
					return ViewMode.Symbol;

				if (clField.Name == "m_clDoorOpenerSymbol")
					return null;

				if (clField.Name == "m_clDoorOpenerText")
					return null;

				if (clField.Name == "m_boNetworkStreamButton1" || clField.Name == "m_boNetworkStreamButton2"
					|| clField.Name == "m_boNetworkStreamButton3")
				{
					return null;
				}

				if (clField.Name == "m_clCaptionNetworkStreamButton1" || clField.Name == "m_clCaptionNetworkStreamButton2"
					|| clField.Name == "m_clCaptionNetworkStreamButton3")
				{
					return null;
				}

				if (clField.Name == "m_clURLNetworkStreamButton1" || clField.Name == "m_clURLNetworkStreamButton2"
					|| clField.Name == "m_clURLNetworkStreamButton3")
				{
					return null;
				}
			}

			return base.LoadFieldValueFromOldData(clInfo, bSerializeVersion, clField);
		}

		/// <summary>
		/// Tells the loader which extension communication object indexes may be absent in older
		/// data. For example, version 4 data may lack indexes 2, 3, 7 and 8, version 5 data only 7
		/// and 8, and newer data lacks none (null).
		/// </summary>
		protected override int[] GetAdditionalExtObjectsSinceVersion(byte version)
		{
			// loading old version => return indexes of extension
			// communication objects, added since this version that can be missing
			if (version < 5)
			{
				return new int[] { 2, 3, 7, 8 };
			}
			else if (version < 6)
			{
				return new int[] { 7, 8 };
			}
			return null;
		}


		#region serialization

		/// <summary>
		/// Version fix-ups run after the base constructor has restored the fields, so they
		/// overwrite values that were just loaded.
		/// </summary>
		protected GeneralSettings(
			SerializationInfo clInfo, StreamingContext clContext)
			: base(clInfo, clContext)
		{
			// The fix-ups only run when deserializing through a DeserializationContext, since that
			// is where the saved version comes from.
			if (clContext.Context is DeserializationContext)
			{
				byte bDeserializeVersion =
					((DeserializationContext)clContext.Context).SerializeVersion;

				if ((bDeserializeVersion < 2) && (m_enStandByTimeout == StandByTimeout.Never))
				{
					// at the old versions of the TouchPanel2 application there was no
					// setting to configure that the standby mode should never be activated,
					// so change the default in this case and disable the StandbyMode
					m_enStandByMode = StandByMode.NoStandBy;
					m_enStandByTimeout = StandByTimeout.After5Minutes;
				}

				// add new communication object LockNetworkStream, that was missing 
				// at the first version of the network stream feed function
				if (m_aclInternalCommunicationObjects.Length < 3)
				{
					// Array.Resize keeps the existing entries at indexes 0 and 1 and leaves index
					// 2 null until it is assigned on the next line.
					Array.Resize(ref m_aclInternalCommunicationObjects, 3);
					m_aclInternalCommunicationObjects[2] = new CommunicationObject(
						this, "LockNetworkStream", true, 1, 2, "W");
				}
			}
		}

		#endregion
	}
	#endregion
}
