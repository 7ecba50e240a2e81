namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
   using System;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Runtime.Serialization;


   /// <summary>
   /// The root element of the business logic tree, contains all other elements.
   /// </summary>
   [Serializable]
   [UIImage(UIElementImageIndex.Root)]
   [LocalizedText("ElementClass_Root")]
   public class Root : Element
   {
      /// <summary>
      /// The device is not serialized with the tree, so after deserialization it stays null until
      /// InternalSetDevice supplies it.
      /// </summary>
      [NonSerialized]
      private Device m_clDevice;

      /// <summary>
      /// Initializes a new instance of the <see cref="Root"/> class with default content.
      /// </summary>
      public Root(Device clDevice)
      {
         m_clDevice = clDevice;

         // Default content is a navigation page, then a non-visual functions page holding general
         // settings and user 0, the administrator.
         NavigationPage clNavigationPage = new NavigationPage();
         InternalAddChild(clNavigationPage);

         NonVisualFunctionsPage clNonVisualFunctionsPage = new NonVisualFunctionsPage();
         InternalAddChild(clNonVisualFunctionsPage);

         GeneralSettings generalSettings = new GeneralSettings();
         clNonVisualFunctionsPage.AddChild(generalSettings);

         User clUser = new User(new UserRef(UserRef.AdministratorUserID));
         // Without a device there is no text resource manager, so user 0 keeps no caption.
         if (clDevice != null)
         {
            clUser.Caption =
               clDevice.TextResourceManager.FindOrAddTextResource("Administrator");
         }
         clNonVisualFunctionsPage.AddChild(clUser);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Root"/> class without contents.
      /// </summary>
      /// <remarks>
      /// <para>The default constructor does not create a default page structure.
      ///   This is required for the load-from-image process.</para>
      /// </remarks>
      private Root()
      {
         // Left empty so that LoadFromImage can build the children from the image alone.
         m_clDevice = null;
      }


      /// <summary>
      /// Creates a root node as it is in an unloaded device.
      /// </summary>
      public static Root CreateUnloadedRoot(Device clDevice)
      {
         // Unlike the public constructor, this creates no navigation page and gives general
         // settings empty home and standard page references.
         Root clRoot = new Root();
         clRoot.m_clDevice = clDevice;

         NonVisualFunctionsPage clNonVisualFunctionsPage = new NonVisualFunctionsPage();
         clRoot.InternalAddChild(clNonVisualFunctionsPage);

         GeneralSettings clGeneralSettings = new GeneralSettings();
         clGeneralSettings.NavigationHomePageID = new PageRef();
         clGeneralSettings.StandardPageID = new PageRef();
         clNonVisualFunctionsPage.AddChild(clGeneralSettings);

         User clUser = new User(new UserRef(UserRef.AdministratorUserID));
         if (clDevice != null)
         {
            clUser.Caption =
               clDevice.TextResourceManager.FindOrAddTextResource("Administrator");
         }
         clNonVisualFunctionsPage.AddChild(clUser);

         return clRoot;
      }



      /// <summary>
      /// Gets the Device object.
      /// </summary>
      [Browsable(false)]
      public Device Device
      {
         get
         {
            return m_clDevice;
         }
      }



      /// <summary>
      /// Returns the page with the specified PageID if it exists.
      /// </summary>
      public Page GetPage(PageRef clPageID)
      {
         // A null or empty reference never matches, so callers get null rather than an arbitrary
         // page.
         if (clPageID == null || clPageID.IsEmpty)
         {
            return null;
         }

         // look at first level
         foreach (Element clElement in Children)
         {
            if (clElement is Page && clPageID.Equals(((Page)clElement).PageID))
            {
               return (Page)clElement;
            }
         }

         // look at sub-pages
         foreach (Element clElement in Children)
         {
            if (clElement is NavigationPage)
            {
               Page clPage = FindSubNavigationPage((NavigationPage)clElement, clPageID, null);
               if (clPage != null)
               {
                  return clPage;
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Depth-first search over nested navigation pages only; clExclude lets a caller skip one
      /// page, for example to test whether a page ID is already used by another page.
      /// </summary>
      internal static Page FindSubNavigationPage(NavigationPage clNavigationPage, PageRef clPageID, Page clExclude)
      {
         foreach (Element clElement in clNavigationPage.Children)
         {
            if (clElement is NavigationPage)
            {
               if (clElement != clExclude && clPageID.Equals(((NavigationPage)clElement).PageID))
               {
                  return (Page)clElement;
               }

               Page clPage = FindSubNavigationPage((NavigationPage)clElement, clPageID, clExclude);
               if (clPage != null)
               {
                  return clPage;
               }
            }
         }

         return null;
      }


      internal static NavigationButton FindNavigationButton(NavigationPage clNavigationPage, PageRef clPageID)
      {
         foreach (Element clElement in clNavigationPage.Children)
         {
            if (clElement is NavigationButton)
            {
               // Compared with ==, not Equals, so this matches only if the operator is overloaded
               // for PageRef or the very same reference is passed.
               if (((NavigationButton)clElement).PageID == clPageID)
               {
                  return (NavigationButton)clElement;
               }
            }
            else if (clElement is NavigationPage)
            {
               NavigationButton clNavigationButton = FindNavigationButton((NavigationPage)clElement, clPageID);
               if (clNavigationButton != null)
               {
                  return clNavigationButton;
               }
            }
         }

         return null;
      }


      /// <summary>
      /// Returns the user with the specified UserID if it exists.
      /// </summary>
      public User GetUser(UserRef clUserID)
      {
         // User IDs are searched only among the direct children of the non-visual functions page.
         if (clUserID == null || clUserID.IsEmpty)
         {
            return null;
         }

         NonVisualFunctionsPage clPage = NonVisualFunctionsPage;
         if (clPage == null)
         {
            return null;
         }

         foreach (Element clElement in clPage.Children)
         {
            if (clElement is User && clUserID.Equals(((User)clElement).UserID))
            {
               return (User)clElement;
            }
         }

         return null;
      }


      /// <summary>
      /// Gets the "GeneralSettings" child element.
      /// </summary>
      [Browsable(false)]
      public GeneralSettings GeneralSettings
      {
         get
         {
            NonVisualFunctionsPage clPage = NonVisualFunctionsPage;
            if (clPage == null)
            {
               return null;
            }

            // Returns null before that page exists, as during LoadFromImage before the generic
            // page has been read.
            return (GeneralSettings)clPage.Children[typeof(GeneralSettings)];
         }
      }

      /// <summary>
      /// Gets the "NonVisualFunctionsPage" child element.
      /// </summary>
      [Browsable(false)]
      public NonVisualFunctionsPage NonVisualFunctionsPage
      {
         get
         {
            return (NonVisualFunctionsPage)Children[typeof(NonVisualFunctionsPage)];
         }
      }


      /// <summary>
      /// Returns the element representing the main navigation panel.
      /// </summary>
      [Browsable(false)]
      public NavigationPage MainNavigationPage
      {
         get
         {
            // Null when no navigation page carries the main navigation ID, as in a root made by
            // CreateUnloadedRoot.
            return (NavigationPage)GetPage(PageRef.MainNavigationPage);
         }
      }

      [NonSerialized]
      private bool m_boInLoadFromImage;

      [Browsable(false)]
      internal bool InLoadFromImage
      {
         get
         {
            return m_boInLoadFromImage;
         }
      }


      /// <summary>
      /// Gets a list of the types that can be added to this element as a child in the order that
      /// the children must appear in the list.
      /// </summary>
      /// <value>A list of the supported child types.</value>
      public override Type[] PossibleChildTypes
      {
         get
         {
            // The order here is the order children must keep in the list; GetChildDefaultPosition
            // depends on it.
            return new Type[] {
                typeof(NonVisualFunctionsPage),
                typeof(NavigationPage),
                typeof(FunctionPage),
                typeof(Thermostat),
                typeof(PresenceSimulation),
                typeof(Timer),
                typeof(AlarmModule)
            };
         }
      }

      /// <summary>
      /// When overridden in a derived class indicates the position a specified child should be at if it
      /// were to be added at this time.
      /// </summary>
      /// <param name="clChild">The child to get the default position for.</param>
      /// <returns>The position the child should be at.</returns>
      /// <remarks>This should use the information returned by PossibleChildTypes to indicate the default position.</remarks>
      protected override int GetChildDefaultPosition(Element clChild)
      {
         Type[] Types = PossibleChildTypes;

         // A type not in the list gives -1, so every listed type counts as coming after it.
         int index = Array.IndexOf(Types, clChild.GetType());

         // The last type goes at the end, shown by -1.
         if (index == Types.Length - 1)
         {
            return -1;
         }

         // Inserts before the first existing child of any type that must follow this one; for
         // example a Timer goes before the first AlarmModule.
         Type[] rgTypesToInsertBefore = new Type[Types.Length - 1 - index];
         Array.Copy(Types, index + 1, rgTypesToInsertBefore, 0, Types.Length - 1 - index);
         return Children.IndexOf(rgTypesToInsertBefore);
      }

      /// <summary>
      /// Indicates whether children of a specified type may be added to this element.
      /// </summary>
      /// <param name="clType">The type of child that the caller wants to add.</param>
      /// <returns>The error code of the base class; for the singleton child types 0 if another child
      /// of that type already exists, otherwise 1.</returns>
      public override int CanAddChildren(Type clType)
      {
         // A base result of 0 (not allowed) always wins; the checks below can only forbid, never
         // allow.
         int ErrorCode = base.CanAddChildren(clType);
         if (ErrorCode == 0)
         {
            return ErrorCode;
         }

         // The non-visual functions page and each predefined function page type may appear at most
         // once.
         if (clType == typeof(NonVisualFunctionsPage) || clType.IsSubclassOf(typeof(PredefinedFunctionPage)))
         {
            if (Children[clType] != null)
            {
               ErrorCode = 0;
            }
            else
            {
               ErrorCode = 1;
            }
         }

         return ErrorCode;
      }


      /// <summary>
      /// Returns true if an element can be moved to this position in a folder.
      /// </summary>
      /// <param name="sdwIndex">The supplied sdwIndex.</param>
      /// <param name="clElement">The element to be moved.</param>
      /// <returns>True if element can be moved, otherwise false.</returns>
      public override bool CanMoveElement(Element clElement, int sdwIndex)
      {
         if (!base.CanMoveElement(clElement, sdwIndex))
         {
            return false;
         }

         // Navigation pages may only be reordered within the root, never moved in from elsewhere.
         if (clElement is NavigationPage && clElement.Parent != this)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Indicates whether a copy of the original element can be added to this element.
      /// </summary>
      /// <param name="clOriginal">The element to copy.</param>
      /// <param name="sdwIndex">The position at which to insert the copy.</param>
      /// <returns>true if the copy can be added, otherwise false.</returns>
      public override bool CanAddCopyOf(Element clOriginal, int sdwIndex)
      {
         if (!base.CanAddCopyOf(clOriginal, sdwIndex))
         {
            return false;
         }

         // Copying a navigation page would duplicate its page ID and its sub-pages, so it is
         // refused.
         if (clOriginal is NavigationPage)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Indicates whether a child may be deleted.
      /// </summary>
      /// <param name="child">The child to check.</param>
      /// <returns>True if it is ok to delete the child.</returns>
      public override bool CanDeleteChild(Element child)
      {
         if (!base.CanDeleteChild(child))
         {
            return false;
         }

         // At least one navigation page must always remain.
         if (child is NavigationPage && Children.GetCountOfType(typeof(NavigationPage)) < 2)
         {
            return false;
         }

         if (child is NonVisualFunctionsPage)
         {
            // mandatory page
            return false;
         }

         return true;
      }

      [Browsable(false)]
      public override bool CanCopy
      {
         get
         {
            return false;
         }
      }

      [Browsable(false)]
      public override bool CanCut
      {
         get
         {
            return false;
         }
      }



      /// <summary>
      /// Versions pack the major number in the high byte and the revision in the low byte: 0x0103
      /// is 1.3, 0x0203 is 2.3.
      /// </summary>
      public static ushort ImageMinVersion
      {
         get
         {
            return (ushort)0x0103;
         }
      }

      public static ushort ImageVersion
      {
         get
         {
            return (ushort)0x0203;
         }
      }

      /// <summary>
      /// Creates a binary image of the business logic.
      /// </summary>
      /// <param name="ctxt">Holds information about the image process.</param>
      public override void CreateImage(CreateImageContext ctxt)
      {
         // Indexes are assigned afresh while the pages write themselves, so stale ones must be
         // cleared first.
         InvalidateCommunicationObjectIndexes();

         // The header size is unknown until all children are written; swOffs marks where
         // PatchElementSize fills it in at the end.
         ushort swOffs = ctxt.WriteElementHeader(0, ParamDesc.StartIndicator);
         ctxt.WriteElementData(Caption);		// caption text resource (not used)
         ctxt.WriteElementData(ImageVersion);
         // ManufacturerID is stored in a byte on the device but written as a word, matching the
         // two word reads in LoadFromImage.
         ctxt.WriteElementData((ushort)Device.ManufacturerID);
         ctxt.WriteElementData((ushort)Device.ApplicationProgramNumber);

         // Write order is non-visual page, function pages, navigation pages, predefined pages; the
         // fix-up must follow them all so every communication object has been seen.
         NonVisualFunctionsPage nvFunctionsPage = NonVisualFunctionsPage;
         if (nvFunctionsPage != null)
         {
            nvFunctionsPage.CreateImage(ctxt);
         }

         foreach (Element clElement in Children)
         {
            if (clElement is FunctionPage)
            {
               clElement.CreateImage(ctxt);
            }
         }

         foreach (Element clElement in Children)
         {
            if (clElement is NavigationPage)
            {
               clElement.CreateImage(ctxt);
            }
         }

         foreach (Element clElement in Children)
         {
            if (clElement is PredefinedFunctionPage)
            {
               clElement.CreateImage(ctxt);
            }
         }

         if (nvFunctionsPage != null)
         {
            nvFunctionsPage.CreateImageFixUpCommunicationObjects(ctxt);
         }

         ctxt.PatchElementSize(swOffs);
      }

      /// <summary>
      /// Loads business logic from a binary image.
      /// </summary>
      /// <param name="ctxt">Holds information about the load process.</param>
      public override void LoadFromImage(LoadImageContext ctxt)
      {
         // Checked through InLoadFromImage by code that must behave differently during loading;
         // reset in the finally block even when loading fails.
         m_boInLoadFromImage = true;
         while (Children.Count > 0)
         {
            Children.Remove(Children[0]);
         }

         try
         {
            Caption = ctxt.ReadElementDataTextRef();
            // Version and revision are read as two bytes, major first, matching the word written
            // by CreateImage.
            byte uiFileVersion = ctxt.ReadElementDataByte();
            byte uiFileRevision = ctxt.ReadElementDataByte();
            ctxt.SetVersion(uiFileVersion, uiFileRevision);

            // Images outside 1.3 to 2.3 are rejected before any child is read.
            if (ctxt.Version < ImageMinVersion)
            {
               Trace.WriteLine(String.Format("W#LoadFromImage: Unexpected version {0}.{1} (too low)", uiFileVersion, uiFileRevision));
               throw new LoadImageException(ctxt.CurrentParamDesc, LoadImageException.Reason.UnknownVersionLow, ctxt.Version);
            }
            if (ctxt.Version > ImageVersion)
            {
               Trace.WriteLine(String.Format("W#LoadFromImage: Unexpected version {0}.{1} (too high)", uiFileVersion, uiFileRevision));
               throw new LoadImageException(ctxt.CurrentParamDesc, LoadImageException.Reason.UnknownVersionHigh, ctxt.Version);
            }

            // Images older than 1.5 carry no identity, so these fixed defaults are assumed for
            // them.
            ushort swManufacturerID = 0x1e;
            ushort swApplicationID = 0x4790;
            if (ctxt.Version >= 0x0105)
            {
               swManufacturerID = ctxt.ReadElementDataWord();
               swApplicationID = ctxt.ReadElementDataWord();
            }

            // A device with ManufacturerID 0 takes its identity from the image; otherwise a
            // mismatch rejects the image.
            if (Device.ManufacturerID == 0)
            {
               Trace.WriteLine(String.Format("W#LoadFromImage: Setting ManufacturerID/ApplicationID = {0}/{1:X4} in LoadFromImage", swManufacturerID, swApplicationID));
               // The manufacturer word is cut to a byte here, so only its low byte is kept.
               Device.ManufacturerID = (byte)swManufacturerID;
               Device.ApplicationProgramNumber = (ushort)swApplicationID;
            }
            else if (Device.ManufacturerID != swManufacturerID || Device.ApplicationProgramNumber != swApplicationID)
            {
               Trace.WriteLine(String.Format("W#LoadFromImage: Unexpected ManufacturerID/ApplicationID {0}/{1:X4} instead of {2}/{3:X4}", swManufacturerID, swApplicationID, Device.ManufacturerID, Device.ApplicationProgramNumber));
               throw new LoadImageException(ctxt.CurrentParamDesc, LoadImageException.Reason.DifferentManufacturer, new byte[] { (byte)swManufacturerID, Device.ManufacturerID });
            }


            LoadImageContext ctxtChild;
            while ((ctxtChild = ctxt.ReadElementHeader()) != null)
            {
               Element clChild = null;

               switch (ctxtChild.CurrentParamDesc)
               {
                  case ParamDesc.PageGeneric:
                     // The generic page is reused if present so that only one non-visual functions
                     // page exists.
                     NonVisualFunctionsPage fp = (NonVisualFunctionsPage)Children[typeof(NonVisualFunctionsPage)];
                     if (fp == null)
                     {
                        fp = new NonVisualFunctionsPage();
                        AddChild(fp);
                     }
                     fp.LoadFromImage(ctxtChild);
                     break;
                  case ParamDesc.PageFunction:
                     clChild = new FunctionPage();
                     break;
                  case ParamDesc.PageNavigation:
                     // Peeks at the page ID three bytes in, then steps back the five bytes read so
                     // the page reads its data from the start.
                     ctxtChild.Skip(3);
                     PageRef clPageRef = ctxtChild.ReadElementDataPageRef();
                     ctxtChild.Skip(-5);

                     // A second main navigation page in the image is loaded into the existing one
                     // rather than added as a duplicate.
                     if (clPageRef.Equals(PageRef.MainNavigationPage) && GetPage(PageRef.MainNavigationPage) != null)
                     {
                        GetPage(PageRef.MainNavigationPage).LoadFromImage(ctxtChild);
                     }
                     else
                     {
                        clChild = new NavigationPage();
                     }
                     break;
                  case ParamDesc.PageFunctionPredefined:
                     clChild = PredefinedFunctionPage.CreateFromImageContext(ctxtChild);
                     break;
                  default:
                     Trace.WriteLine(String.Format("W#Root.LoadFromImage: ignoring unexpected child {0}", ctxtChild.CurrentParamDesc));
                     break;
               }

               if (clChild != null)
               {
                  clChild.LoadFromImage(ctxtChild);
                  AddChild(clChild);
               }
            }

            // Runs after all children are loaded, so references between pages can be resolved.
            NavigationPage clNavigationPage = MainNavigationPage;
            if (clNavigationPage != null)
               clNavigationPage.FixUpAfterLoadImage();

            // fallback if page is missing
            if (clNavigationPage == null)
            {
               clNavigationPage = new NavigationPage();
               InternalAddChild(clNavigationPage);
            }

            // This assumes the image contained a generic page; without one GeneralSettings is null
            // and this line throws.
            if (GeneralSettings.NavigationHomePageID == null || GeneralSettings.NavigationHomePageID.IsEmpty)
            {
               GeneralSettings.NavigationHomePageID = clNavigationPage.PageID;
            }

            NonVisualFunctionsPage clNonVisualFunctionsPage = NonVisualFunctionsPage;
            if (clNonVisualFunctionsPage != null)
            {
               // Scene channel captions are rebuilt once the device and its text resources are
               // reachable from the loaded tree.
               SceneModule clSM = (SceneModule)clNonVisualFunctionsPage.Children[typeof(SceneModule)];
               if (clSM != null)
               {
                  foreach (Element clElement in clSM.Children)
                  {
                     if (clElement is SceneChannel)
                     {
                        ((SceneChannel)clElement).InitializeCaption();
                     }
                  }
               }
            }
         }
         finally
         {
            m_boInLoadFromImage = false;
         }
      }

      #region SERIALIZATION IMPLEMENTATION
      /// <summary>
      /// Initializes a new instance of the <see cref="Root"/> class for deserialization.
      /// </summary>
      protected Root(SerializationInfo clInfo, StreamingContext clContext) : base(clInfo, clContext) { }
      #endregion SERIALIZATION IMPLEMENTATION


      // Should be used by Device only.
      internal void InternalSetDevice(Device clDevice)
      {
         // Needed after deserialization, because m_clDevice is not serialized.
         m_clDevice = clDevice;
      }

   }
}
