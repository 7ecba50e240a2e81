using System;
using System.ComponentModel;

using Ixlavik.TouchPanel2V20.BusinessLogic.Security;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Represents a scene module within the material design.
	/// </summary>
	[UIImage(UIElementImageIndex.SceneModule)]
	[LocalizedText("ElementClass_SceneModule")]
	[Serializable()]
	public class SceneModule : FunctionElement
	{
		#region Fields

		/// <summary>
		/// Fields back the properties below; setters raise PropertyChanged only when the value
		/// really changes, so assigning the same value records no change.
		/// </summary>
		private SceneMode m_enSceneMode;
		private byte m_bSceneDelay;
		private SceneCallRemote m_enSceneCallRemote;
		private TextRef m_clChannelsCaption;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SceneModule"/> class.
		/// </summary>
		public SceneModule()
		{
			m_enSceneMode = SceneMode.All;
			// Matches the DefaultValue attribute on SceneDelay; changing one without the other
			// makes the property grid show the default as modified.
			m_bSceneDelay = 50;
			m_enSceneCallRemote = SceneCallRemote.PlayIdle;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the scene mode.
		/// </summary>
		/// <value>
		///   Specifies the way the scene will be saved.
		/// </value>
		[DefaultValue(SceneMode.All)]
		[LocalizedText("ElementSceneModule_SceneMode", "2|PropCategory_Function")]
		[DisplayOrder(200)]
		public SceneMode SceneMode
		{
			get { return m_enSceneMode; }
			set
			{
				if (m_enSceneMode != value)
				{
					SceneMode enOld = m_enSceneMode;
					m_enSceneMode = value;
					PropertyChanged("SceneMode", enOld, m_enSceneMode);
				}
			}
		}

		/// <summary>
		/// Gets or sets the scene delay.
		/// </summary>
		/// <value>
		/// The scene delay time in seconds.
		/// </value>
		[DefaultValue((byte)50)]
		[DisplayOrder(210)]
		[LocalizedText("ElementSceneModule_SceneDelay", "2|PropCategory_Function")]
		[Range((byte)25, (byte)100)]
		public byte SceneDelay
		{
			get { return m_bSceneDelay; }
			set
			{
				// Out-of-range values are reported but still stored, so a value read from an image
				// outside 25..100 survives a load unchanged.
				if ((value < 25) || (value > 100))
				{
					ReportPropertyOutOfRange("SceneDelay", value);
				}
				if (m_bSceneDelay != value)
				{
					byte bOld = m_bSceneDelay;
					m_bSceneDelay = value;
					PropertyChanged("SceneDelay", bOld, m_bSceneDelay);
				}
			}
		}

		/// <summary>
		/// Gets or sets the SceneCallRemote configuration.
		/// </summary>
		/// <value>
		/// Specifies what to do if a channel receives a SceneCallRemote.
		/// </value>
		[DefaultValue(SceneCallRemote.PlayIdle)]
		[ReadOnly(true)]
		[DisplayOrder(220)]
		[LocalizedText("ElementSceneModule_SceneCallRemote", "2|PropCategory_Function")]
		public SceneCallRemote SceneCallRemote
		{
			get { return m_enSceneCallRemote; }
			set
			{
				if (m_enSceneCallRemote != value)
				{
					SceneCallRemote enOld = m_enSceneCallRemote;
					m_enSceneCallRemote = value;
					PropertyChanged("SceneCallRemote", enOld, m_enSceneCallRemote);
				}
			}
		}

		/// <summary>
		/// Gets or sets the 'Channels' caption that must contain a number expression
		/// such as 1-13 indicating the number of child channels (so this property
		/// if useful if the SceneModule was pasted).
		/// </summary>
		/// <value>The channels caption.</value>
		[System.ComponentModel.Browsable(false)]
		public TextRef ChannelsCaption
		{
			get
			{
				if (m_clChannelsCaption == null)
				{
					// Counts only SceneChannel children, e.g. 4 channels with a standard channel
					// text "X" gives "X 1-4". The text is cached until the field is reset.
					ushort wCount = (ushort) Children.GetCountOfType (typeof (SceneChannel));
					TextResourceManager clMgr = Root.Device.TextResourceManager;
					string strCaption = String.Format ("{0} 1-{1}", 
						ResourceFactory.ResFactory.ResourceManager.GetString ("ElementClass_SceneChannel"),
						wCount);
					m_clChannelsCaption = clMgr.FindOrAddTextResource (strCaption);
				}
				return m_clChannelsCaption;
			}
			set
			{
				m_clChannelsCaption = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Initializes the caption of this element.
		/// </summary>
		public override void InitializeCaption()
		{
			// Initialize the 'Caption' property with a uniqe name
			Root clRoot = Root;
			// Each guard returns silently, leaving Caption untouched, when the element is not yet
			// attached to a root, device or text manager.
			if (clRoot == null)
				return;

			if (clRoot.Device == null)
				return;

			TextResourceManager clMgr = clRoot.Device.TextResourceManager;
			if (clMgr == null)
				return;

			string clCaption = GetStdCaption (clMgr, Element.UniquenessRule.None);
			Caption = clMgr.FindOrAddTextResource (clCaption);
		}

		/// <summary>
		/// Gets the type of the possible child element.
		/// </summary>
		/// <value>
		/// The type of the possible child element.
		/// </value>
		public override Type[] PossibleChildTypes
		{
			get { return new Type[] { typeof (SceneChannel), typeof (Scene) }; }
		}

		/// <summary>
		/// Determines the maximum numbers a child elements of that
		/// type can be added to the current element.
		/// </summary>
		/// <param name="clType">Type of the child.</param>
		/// <returns>
		/// The maximum number of child elements.
		/// </returns>
		public override int CanAddChildren(Type clType)
		{
			// The base limit is honoured first; a zero from the base is never raised by the limits
			// below.
			int sdwCount = base.CanAddChildren(clType);
			if (sdwCount != 0)
			{
				if (clType == typeof(SceneChannel))
				{
					// Must not exceed the maximum of 15 - each existing child reduces
					// the number of children that still can be added.
					sdwCount = 15 - Children.GetCountOfType(clType);
					if (sdwCount < 0)
						sdwCount = 0;
				}
				else if (clType == typeof(Scene))
				{
					// No scenes allowed without at least one channel. So,
					// return 0 if there is not yet a channel.
					if (Children[typeof(SceneChannel)] == null)
					{
						sdwCount = 0;
					}
					else
					{
						// Must not exceed the maximum of 8 - each existing child reduces
						// the number of children that still can be added.
						sdwCount = 8 - Children.GetCountOfType(clType);
						if (sdwCount < 0)
							sdwCount = 0;
					}
				}
			}
			return sdwCount;
		}

		/// <summary>
		/// Gets the preferred (i.e. when using the Context menu 'New') position in the
		/// children collection for the specified child. <br />
		/// If this method returns -1, the new element is appended at the end of
		/// the collection.
		/// <para>
		/// The implementation of the class VisualElement behaves in the following way:
		/// If the specified child is the last one of its type then position is returned. 
		/// Otherwise -1 is returned.
		/// </para>
		/// </summary>
		/// <param name="clChild">The new child element which is going to be added.</param>
		/// <returns>
		/// The preferred position (i.e. index in <see cref="ElementCollection"/>) or -1
		/// if the element should appended at the end of the collection.
		/// </returns>
		protected override int GetChildDefaultPosition(Element clChild)
		{
			if (clChild is SceneChannel)
			{
				// Channel should be inserted before the first scene (if exists)
				return Children.IndexOf(typeof(Scene));
			}
			else if (clChild is Scene)
			{
				// Scene should be appended at the end
				return -1;
			}
			return -1;
		}

		/// <summary>
		/// Returns whether the specified element can be moved under the current
		/// element at the given position (child index).
		/// A child of the current element can only be moved to another index.
		/// </summary>
		/// <param name="clElement">The element to be moved.</param>
		/// <param name="sdwIndex">The child index.</param>
		/// <returns>True if the element can be moved.</returns>
		public override bool CanMoveElement(Element clElement, int sdwIndex)
		{
			// Never move children within a scene module
			return false;
		}

		/// <summary>
		/// Returns whether a copy of the specified element can be added
		/// to the current element at the specified child index.
		/// </summary>
		/// <param name="clOriginal">The original element.</param>
		/// <param name="sdwIndex">Child index where the element ought to be added.</param>
		/// <returns>True if the element can be added.</returns>
		public override bool CanAddCopyOf(Element clOriginal, int sdwIndex)
		{
			if (!base.CanAddCopyOf(clOriginal, sdwIndex))
				return false;

			// 'PasteAsChild' uses this method with an index of -1
			if (sdwIndex == -1)
				return true;

			if (clOriginal is SceneChannel)
			{
				// Only allow insertion before the first scene (if exists)
				int sdwIndexOfScene = Children.IndexOf(typeof(Scene));
				// The only valid slot for a channel is the boundary between channels and scenes,
				// e.g. 3 channels and 2 scenes allow index 3 only.
				if (sdwIndex == (sdwIndexOfScene == -1 ? Children.Count : sdwIndexOfScene))
					return true;
			}
			else if (clOriginal is Scene)
			{
				// Only allow appending at the end
				if (sdwIndex == Children.Count)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Indicates whether the current element allows to delete the specified child element.<br />
		/// THIS IS NOT CALLED FOR SINGLE ELEMENTS UNDER A FUNCTION GROUP OR SAFETY GROUP.
		/// </summary>
		/// <param name="clChild">The child element that should be deleted.</param>
		/// <returns>
		/// True, if deleting of the specified child element is allowed; false, otherwise.
		/// </returns>
		public override bool CanDeleteChild(Element clChild)
		{
			if (!base.CanDeleteChild (clChild))
				return false;

			// Delete only last element of its kind.
			int sdwIndex = Children.IndexOf (clChild);
			// Only the last of a run of same-typed children may be deleted, so channel numbers and
			// scene numbers stay contiguous. The first condition short-circuits before
			// Children[sdwIndex + 1] could go past the end.
			if (sdwIndex == Children.Count - 1 || (Children[sdwIndex + 1].GetType () != clChild.GetType ()))
				return true;

			return false;
		}


		/// <summary>
		/// Appends the image representation of the element to the specified CreateImageContext.
		/// </summary>
		/// <param name="ctxt">The CreateImageContext.</param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			// Indexes are recomputed while the image is written rather than reused from an earlier
			// pass.
			InvalidateCommunicationObjectIndexes();  // determine coms on-demand

			// Add the element header
			ushort wOffsSceneCfg = ctxt.WriteElementHeader(0, ParamDesc.SceneConfiguration);

			// Values of children will be fixed up afterwards
			// Scene configuration data
			ctxt.WriteElementData (Caption);           // 0: Function text
			// The order Caption, SceneMode, SceneDelay, SceneCallRemote must match the read order
			// in LoadFromImage.
			ctxt.WriteElementData ((byte)SceneMode);
			ctxt.WriteElementData(SceneDelay);
			ctxt.WriteElementData ((byte)SceneCallRemote);

			// 0xFFFF marks "not yet assigned". When fix-up data is registered, these placeholders
			// are written and later patched by FixUpCommunicationObjects.
			ushort wOffsObjIndexChannels = 0xFFFF;
			ushort wEndCountChannels = 0xFFFF;
			if (ctxt.m_astRegisterFixUpCommunicationObjectsData == null)
			{
				ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, 
					out wOffsObjIndexChannels, out wEndCountChannels);
			}

			// Datatypes
			ushort numChannels = ((ushort)Children.GetCountOfType(typeof(SceneChannel)));
			SceneValueType[] sceneValueTypes = new SceneValueType[numChannels];
			// Scene Datatype and Value Headers
			ushort wOffsDatatypes = ctxt.WriteElementHeader(0, ParamDesc.SceneDatatypeValue);
			// Clearing the cache rebuilds the channel range text from the current channel count,
			// e.g. after channels were added or deleted.
			m_clChannelsCaption = null;  // force reload
			ctxt.WriteElementData(this.ChannelsCaption); // Caption of channels param
			// Insert only channels and increment an index
			int numChannel = 0;
			foreach (Element child in Children)
			{
				if (child is SceneChannel)
				{
					SceneChannel channel = (SceneChannel)child;
					ctxt.WriteElementData((byte)channel.SceneValueType);
					// Channel types are collected in child order so that value i of each scene
					// lines up with channel i.
					sceneValueTypes[numChannel++] = ((SceneChannel)child).SceneValueType;
					if (ctxt.m_astRegisterFixUpCommunicationObjectsData == null)
					{
						ushort wOffsObjIndex2 = 0xFFFF;
						ushort wEndCount2 = 0xFFFF;
						ctxt.CreateCommunicationObjects
							(channel.VisibleCommunicationObjects, out wOffsObjIndex2, out wEndCount2);
						// Only the first assigned offset and count are kept, so the module's own
						// objects win over the channels' objects, and the first channel wins over
						// later ones.
						if (wOffsObjIndexChannels == 0xFFFF)
							wOffsObjIndexChannels = wOffsObjIndex2;
						if (wEndCountChannels == 0xFFFF)
							wEndCountChannels = wEndCount2;
					}
				}
			}
			// Com object numbers (see FixUp method)
			if (ctxt.m_astRegisterFixUpCommunicationObjectsData != null)
			{
				// Records the current position in the image so the offset and count written next
				// can be overwritten during fix-up.
				ctxt.RegisterFixUpCommunicationObjects(this, ctxt.GetCurrentSize());
			}
			ctxt.WriteElementData(wOffsObjIndexChannels);     // Offs Comm. Obj. Index
			ctxt.WriteElementData(wEndCountChannels);         // Offs Comm. Obj. Count
			// Patch the total size of the datatypes and scene values
			ctxt.PatchElementSize(wOffsDatatypes);

			// Scenes
			byte bSceneNumber = 0;
			foreach (Element child in Children)
			{
				if (child is Scene)
				{
					Scene scene = (Scene)child;

					ushort wOffsHeaderScene = ctxt.WriteElementHeader(0, ParamDesc.SceneValue);
					ctxt.WriteElementData(scene.Caption);
					ctxt.WriteElementData(bSceneNumber);

					// Scene values
					byte[] sceneValues      = scene.SceneValues;
					byte[] sceneValuesFromImage = scene.SceneValuesFromImage;
					for (int i = 0; i < numChannels; ++i)
					{
						byte sceneValue = sceneValues[i];
						// if 1-Byte scene value has changed and logical (not but
						// functional) value is still the same, do not store rounded value
						if (sceneValuesFromImage != null &&
							sceneValueTypes[i] == SceneValueType.Size1Byte &&
							sceneValuesFromImage[i] != sceneValue &&
							sceneValue == GetRounded1ByteValue(sceneValuesFromImage[i]))
						{
							sceneValue = sceneValuesFromImage[i];
						}
						ctxt.WriteElementData(sceneValue);
					}
					// Patch the total size of the scene
					ctxt.PatchElementSize(wOffsHeaderScene);
					++bSceneNumber;
				}
			}
			
			// Patch the total size of the scene configuration parameter
			ctxt.PatchElementSize(wOffsSceneCfg);
		}
		

		/// <summary>
		/// Fixes up com. object numbers.
		/// </summary>
		/// <param name="ctxt">Create image context.</param>
		/// <param name="wOffsObjIndex">Offset to object index within the runtime image.</param>
		public override void FixUpCommunicationObjects(CreateImageContext ctxt, ushort wOffsObjIndex)
		{
			ushort wOffsObjIndex2 = 0xFFFF;
			ushort wEndCount2 = 0xFFFF;
			// Must run in the same order as the CreateCommunicationObjects calls in CreateImage
			// (module first, then channels in child order), so the patched offset and count match
			// the first pass.
			ctxt.CreateCommunicationObjects(VisibleCommunicationObjects, out wOffsObjIndex2, out wEndCount2);
			// Channel values
			foreach (Element child in Children)
			{
				if (child is SceneChannel)
				{
					SceneChannel channel = (SceneChannel)child;
					ushort wOffsObjIndex3 = 0xFFFF;
					ushort wEndCount3 = 0xFFFF;
					ctxt.CreateCommunicationObjects(channel.VisibleCommunicationObjects, out wOffsObjIndex3, out wEndCount3);
					if (wOffsObjIndex2 == 0xFFFF)
						wOffsObjIndex2 = wOffsObjIndex3;
					if (wEndCount2 == 0xFFFF)
						wEndCount2 = wEndCount3;
				}
			}
			ctxt.PatchObjectIndexes (wOffsObjIndex, wOffsObjIndex2, wEndCount2);
		}


		/// <summary>
		/// Loads the element from the specified Image.
		/// </summary>
		/// <param name="ctxt">The LoadImageContext.</param>
		/// <exception cref="LoadImageException">In the following conditions:<br />
		/// - There are not enough bytes in the image.<br />
		/// - The element size (which is passed as an argument) ist not correct.<br />
		/// - The application image contains an unknown parameter.
		/// </exception>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Read the function option
			Caption = ctxt.ReadElementDataTextRef();
			SceneMode = (SceneMode)ctxt.ReadElementDataByte();
			SceneDelay = ctxt.ReadElementDataByte();
			SceneCallRemote = (SceneCallRemote)ctxt.ReadElementDataByte();
			ushort comObjectOffsBuiltIn = 0xFFFF;
			ushort comObjectCountBuiltIn = 0xFFFF;
			// Read the SceneDatatypeValue block header and parameters and channels
			LoadImageContext ctxtSceneDatatypeValue = ctxt.ReadElementHeader();
			if (ctxtSceneDatatypeValue == null)
			{
				System.Diagnostics.Trace.WriteLine("W#SceneModule.LoadFromImage: Missing SceneDatatypeValue");
				return;
			}
			if (ctxtSceneDatatypeValue.CurrentParamDesc != ParamDesc.SceneDatatypeValue)
			{
				System.Diagnostics.Trace.WriteLine(String.Format(
					"W#SceneModule.LoadFromImage: unexpected child {0} (expected SceneDatatypeValue)",
					ctxtSceneDatatypeValue.CurrentParamDesc));
				// A wrong block type aborts the load, but a missing block only ends the load early
				// with a trace warning.
				throw new LoadImageException(
					ctxt.CurrentParamDesc, 
					LoadImageException.Reason.UnexpectedParamDesc, ParamDesc.SceneDatatypeValue);
			}
			// SceneDatatypeValue := Caption + SceneValueType_1 + ... + SceneValueType_n + to comobj + count
			// Ignore caption
			ctxtSceneDatatypeValue.ReadElementDataTextRef();
			// Create SceneChannels and set SceneValueType to ImageReader value
			while (ctxtSceneDatatypeValue.ElementDataBytesLeft > 4)
			{
				SceneChannel channel = new SceneChannel();
				channel.SceneValueType = (SceneValueType)ctxtSceneDatatypeValue.ReadElementDataByte();
				AddChild(channel);
			}
			// The last 4 Byte were the com obj offset & count
			comObjectOffsBuiltIn = ctxtSceneDatatypeValue.ReadElementDataWord();
			comObjectCountBuiltIn = ctxtSceneDatatypeValue.ReadElementDataWord();
			// Determine the number of scene channels
			ushort numChannels = ((ushort)Children.GetCountOfType(typeof(SceneChannel)));
			SceneValueType[] sceneValueTypes = new SceneValueType[numChannels];
			// Copy SceneValueTypes to array
			int numChannel = 0;
			foreach (Element child in Children)
			{
				if (child is SceneChannel)
				{
					sceneValueTypes[numChannel++] = ((SceneChannel)child).SceneValueType;
				}
			}
			// Read unlimited number of scenes
			while (!ctxt.IsElementDataConsumed)
			{
				LoadImageContext ctxtSceneValue = ctxt.ReadElementHeader();
				if (ctxtSceneValue == null)
				{
					System.Diagnostics.Trace.WriteLine("W#SceneModule.LoadFromImage: Missing SceneValue");
					return;
				}
				if (ctxtSceneValue.CurrentParamDesc != ParamDesc.SceneValue)
				{
					System.Diagnostics.Trace.WriteLine(String.Format(
						"W#SceneModule.LoadFromImage: unexpected child {0} (expected SceneValue)",
						ctxtSceneValue.CurrentParamDesc));
					throw new LoadImageException(
						ctxt.CurrentParamDesc, 
						LoadImageException.Reason.UnexpectedParamDesc, ParamDesc.SceneValue);
				}
				Scene scene = new Scene();
				scene.Caption = ctxtSceneValue.ReadElementDataTextRef();
				// The stored number is not kept; scene numbers are always derived from child order
				// on write.
				ctxtSceneValue.ReadElementDataByte();   // Ignore number (=index)
				// Reads exactly one value per channel. Channel count is known from the datatype
				// block, which must come before the scenes.
				byte[] sceneValuesFromImage = ctxtSceneValue.ReadElementData(numChannels);
				// Rounds 1-Byte values to a given use value
				byte[] sceneValues = new byte[numChannels];
				for (int i = 0; i < numChannels; ++i)
				{
					if (sceneValueTypes[i] == SceneValueType.Size1Byte)
					{
						sceneValues[i] = GetRounded1ByteValue(sceneValuesFromImage[i]);
					}
					else
					{
						sceneValues[i] = sceneValuesFromImage[i];
					}
				}
				scene.SceneValues = sceneValues;
				// The raw bytes are kept next to the rounded ones so that CreateImage can restore
				// unedited values.
				scene.SceneValuesFromImage = sceneValuesFromImage;
				AddChild(scene);
			}
			// Read communication objects
			System.Collections.ArrayList listCommunicationObjects
				= new System.Collections.ArrayList();
			// The list order, module first and then channels in child order, must match the order
			// used when writing so each offset maps to the right object.
			listCommunicationObjects.AddRange(VisibleCommunicationObjects);
			// Add communication objects of all channels
			foreach (Element child in Children)
			{
				if (child is SceneChannel)
				{
					listCommunicationObjects.AddRange(child.VisibleCommunicationObjects);
				}
			}
			ctxt.ReadCommunicationObjects((CommunicationObject[])listCommunicationObjects.ToArray(typeof (CommunicationObject)),
				comObjectOffsBuiltIn, comObjectCountBuiltIn);
		}

		private byte GetRounded1ByteValue(byte value)
		{
			// these values are not in the enumeration
			if (value == 2 || value == 3 || value == 4)
			{
				return value;
			}

			SceneValue8Bit bestMatch = SceneValue8Bit.Val0Percent;
			// From the enumeration, find the value closest to value
			System.Reflection.FieldInfo[] fields = typeof(SceneValue8Bit).GetFields(
				System.Reflection.BindingFlags.Static | 
				System.Reflection.BindingFlags.Public);
			foreach (System.Reflection.FieldInfo field in fields)
			{
				SceneValue8Bit nextCandidate = (SceneValue8Bit)field.GetValue(null);
				// Locked and reserved members are never chosen. Ties keep the earlier candidate
				// because the comparison is strict, and the search starts from Val0Percent.
				if (nextCandidate != SceneValue8Bit.Locked &&
					nextCandidate != SceneValue8Bit.Reserved3 &&
					nextCandidate != SceneValue8Bit.Reserved4 &&
					Math.Abs(value - (byte)nextCandidate) < Math.Abs(value - (byte)bestMatch))
				{
					bestMatch = nextCandidate;
				}
			}
			return (byte)bestMatch;
		}



		#endregion

		#region ISerializable

		/// <summary>
		/// Initializes a new instance of the <see cref="SceneModule"/> class.
		/// </summary>
		/// <param name="clInfo">The SerializationInformation to deserialize the data from.</param>
		/// <param name="clContext">The StreamingContext.</param>
		protected SceneModule(System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext)
			: base(clInfo, clContext)
		{}

		#endregion

	}
}
