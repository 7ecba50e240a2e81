namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
   using System;
   using System.Collections;
   using System.ComponentModel;
   using System.Runtime.Serialization;


   /// <summary>
   /// A sub-element of a <see cref="SceneModule"/> that defines the size of a scene value.
   /// </summary>
   [Serializable]
   [UIImage(UIElementImageIndex.SceneChannel)]
   [LocalizedText("ElementClass_SceneChannel")]
   public class SceneChannel : FunctionElement
   {
      private SceneValueType m_enSceneValueType;

      /// <summary>
      /// Initializes a new instance of the <see cref="SceneChannel"/> class.
      /// </summary>
      public SceneChannel()
      {
         // Must agree with the DefaultValue attribute on SceneValueType.
         m_enSceneValueType = SceneValueType.Size1Byte;
      }

      /// <summary>
      /// The size of the scene value, may be 1 bit or 1 byte.
      /// </summary>
      [LocalizedText("ElementSceneChannel_SceneValueType", "2|PropCategory_Function")]
      [DefaultValue(SceneValueType.Size1Byte)]
      [DisplayOrder(200)]
      [AffectsCommunicationObjectVisibility]
      public SceneValueType SceneValueType
      {
         get
         {
            return m_enSceneValueType;
         }
         set
         {
            if (!Object.Equals(value, m_enSceneValueType))
            {
               // Throws OperationAbortedException before anything changes if the user declines,
               // leaving the value as it was.
               CheckOkToDeleteAssociations("SceneValueType", value);

               SceneValueType enOld = m_enSceneValueType;
               m_enSceneValueType = value;
               PropertyChanged("SceneValueType", enOld, m_enSceneValueType);
               // The switch and value objects are shown according to the value type, so visibility
               // must be refreshed.
               CommunicationObjectVisibilityChanged();
            }
         }
      }

      public override void InitializeCaption()
      {
         Root clRoot = Root;
         if (clRoot == null)
         {
            return;
         }

         Device clDevice = clRoot.Device;
         if (clDevice == null)
         {
            return;
         }

         TextResourceManager clTRM = clDevice.TextResourceManager;
         if (clTRM == null)
         {
            return;
         }

         string strCaption = GetStdCaption(clTRM, UniquenessRule.Global);
         Caption = clTRM.FindOrAddTextResource(strCaption);
      }


      // This is where the CO objects are set up.
      protected override void CreateExternalCommunicationObjects()
      {
         // Both objects always exist; IsCommunicationObjectVisible shows only the one matching the
         // value type.
         this.m_aclExternalCommunicationObjects = new CommunicationObject[] {
            new CommunicationObject(this, "SceneSwitch", false, 1, (short)1, "WTU"),
            new CommunicationObject(this, "SceneValue", false, 5, (short)1, "WTU")
        };
      }


      protected override bool IsCommunicationObjectVisible(CommunicationObject co)
      {
         if (co.Name == "SceneSwitch")
         {
            return (this.SceneValueType == SceneValueType.Size1Bit);
         }
         else if (co.Name == "SceneValue")
         {
            return (this.SceneValueType == SceneValueType.Size1Byte);
         }
         return true;

      }



      /// <summary>
      /// Checks if it is ok to delete any associations.
      /// </summary>
      /// <param name="strProperty">The property being set in the <see cref="ElementPropertyDescriptor"/>.</param>
      /// <param name="value">The new value that the property is to be changed to.</param>
      /// <exception cref="OperationAbortedException">
      /// Thrown if the user has not agreed to delete the associations.
      /// </exception>
      private void CheckOkToDeleteAssociations(string strProperty, object value)
      {
         ArrayList coList = new ArrayList();
         foreach (CommunicationObject co in this.CommunicationObjects)
         {
            // Only objects with group addresses that become hidden under the new type are
            // collected.
            if (co.GroupAddresses.Length > 0 && strProperty == "SceneValueType")
            {
               if ((SceneValueType)value != SceneValueType.Size1Bit && co.Name == "SceneSwitch")
               {
                  coList.Add(co);
               };
               if ((SceneValueType)value != SceneValueType.Size1Byte && co.Name == "SceneValue")
               {
                  coList.Add(co);
               };
            };
         }
         if (coList.Count > 0)
         {
            if (!this.OkToDeleteAssociations(this, strProperty, (CommunicationObject[])coList.ToArray(typeof(CommunicationObject)))) throw new OperationAbortedException();
         }
      }




      #region SERIALIZATION IMPLEMENTATION
      /// <summary>
      /// Initializes a new instance of the <see cref="SceneChannel"/> class for deserialization.
      /// </summary>
      protected SceneChannel(SerializationInfo clInfo, StreamingContext clContext) : base(clInfo, clContext) { }
      #endregion SERIALIZATION IMPLEMENTATION

   }
}
