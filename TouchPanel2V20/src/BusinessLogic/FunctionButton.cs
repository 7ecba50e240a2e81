using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
  /// <summary>
  /// Implements the function button element.
  /// </summary>
  [Serializable]
  [LocalizedText("ElementClass_FunctionButton")]
  [UIImage(UIElementImageIndex.FunctionButton)]
  public class FunctionButton : Button
  {
    /// <summary>
    /// Contructor.
    /// </summary>
    public FunctionButton() 
      : base()
    {
      // The three defaults are set directly on the fields, so no undo transaction, association
      // check or property-change notification runs during construction.
      m_enControlPhilosophy = ButtonControlPhilosophy.TwoButton;
      m_enMainFunction = ButtonMainFunction.Switch;
      m_enSubFunction = ButtonFunction.SwitchTwoButton;
      // The fields are set first because the default symbols and texts depend on the control
      // philosophy and sub function.
      SetSymbolTextDefaultValues();
      // This runs after the main function field is set, because the default visibility is derived
      // from it: Switch gives true.
      ResetStateComObjectVisible();
    }

    /// <exclude/>
    [AffectsCommunicationObjectVisibility]
    [DisplayOrder(200)]
    [DefaultValue(ButtonControlPhilosophy.TwoButton)]
    [AffectsPropertyVisibility]
    [LocalizedText("ElementButton_ControlPhilosophy", "2|PropCategory_Function")]
    public override ButtonControlPhilosophy ControlPhilosophy
    {
      get
      {
        return m_enControlPhilosophy;
      }
      set
      {
        if (value != m_enControlPhilosophy)
        {
          // temporarily overwrite MainFunction to check if associations have to be deleted
          ButtonFunction enNewSubFunction =
            value == ButtonControlPhilosophy.TwoButton ? ButtonFunction.SwitchTwoButton : ButtonFunction.SwitchToggle;
          // The main function is the high nibble of the sub function. For example, if a sub
          // function value is 0x12, masking with 0xF0 gives 0x10, the main function it belongs to.
          // This lets associations be checked before any state changes.
          CheckOkToDeleteAssociations("MainFunction", (ButtonMainFunction)((byte)enNewSubFunction & 0xF0));

          // Everything up to the matching end call is grouped into one undo step, so that the
          // philosophy change and the sub function reset are undone together.
          ParentUndoUnit clUU = StartUndoTransaction(false, null);
          try
          {
            ButtonControlPhilosophy enOldControlPhilosophy = m_enControlPhilosophy;
            m_enControlPhilosophy = value;
            // The notification is raised before SubFunction is assigned, so the sub function
            // setter already sees the new philosophy.
            PropertyChanged("ControlPhilosophy", enOldControlPhilosophy, m_enControlPhilosophy);
            // reset SubFunction accordingly
            SubFunction =
              value == ButtonControlPhilosophy.TwoButton ? ButtonFunction.SwitchTwoButton : ButtonFunction.SwitchToggle;
            // changing the control philosophy changes the number of used 
            // objects so any graphic symbols refering to the objects must
            // be updated (Undo/Redo)
            if (null != Parent)
            {
              // This is skipped while the button has no parent, as is the case during
              // construction.
              SetSymbolTextDefaultValues();
            }
            // show just necessary property group
            PropertyVisibilityChanged();
            // end undo transaction
            EndUndoTransaction(clUU, true); // ok
          }
          catch (System.Exception clEx)
          {
            // The transaction is closed as failed and the exception is rethrown, so a rejected
            // change does not leave an open undo unit.
            EndUndoTransaction(clUU, false); // error
            throw;
          }
        }
      }
    }

    /// <exclude/>
    [DefaultValue(ButtonMainFunction.Switch)]
    [DisplayOrder(210)]
    [AffectsPropertyVisibility]
    [AffectsCommunicationObjectVisibility]
    [LocalizedText(">ElementButton_MainFunction", "2|PropCategory_Function")]
    public override ButtonMainFunction MainFunction
    {
      get
      {
        return m_enMainFunction;
      }
      set
      {
        if (value != m_enMainFunction)
        {
          // These main functions are reported as out of range, but the setter continues afterwards
          // and the philosophy check below decides whether the value is accepted.
          switch (value)
          {
            case ButtonMainFunction.Navigation:
            case ButtonMainFunction.Browser:
            case ButtonMainFunction.NetworkStream:
              ReportPropertyOutOfRange("MainFunction", value);
              break;
          }
          // Each control philosophy allows only some main functions. TwoButton takes Switch, Dim
          // or Blinds, and OneButton takes Switch, Dim, Blinds, scenes or Value. Any other
          // combination throws before the state changes.
          switch (ControlPhilosophy)
          {
            case ButtonControlPhilosophy.TwoButton:
              switch (value)
              {
                case ButtonMainFunction.Switch:
                case ButtonMainFunction.Dim:
                case ButtonMainFunction.Blinds:
                  break;
                default:
                  Trace.WriteLine(String.Format("W#MainFunction {0} not compatible with ControlPhilosophy {1}",
                    value, ControlPhilosophy));
                  throw new ArgumentException();
              }
              break;
            case ButtonControlPhilosophy.OneButton:
              switch (value)
              {
                case ButtonMainFunction.Switch:
                case ButtonMainFunction.Dim:
                case ButtonMainFunction.Blinds:
                case ButtonMainFunction.SceneOld:
                case ButtonMainFunction.SceneNew:
                case ButtonMainFunction.Value:
                  break;
                default:
                  Trace.WriteLine(String.Format("W#MainFunction {0} not compatible with ControlPhilosophy {1}",
                    value, ControlPhilosophy));
                  throw new ArgumentException();
              }
              break;
          }
          // check if associations have to be deleted
          CheckOkToDeleteAssociations("MainFunction", value);

          ParentUndoUnit clUU = StartUndoTransaction(false, null);
          try
          {
            ButtonMainFunction enOldMainFunction = m_enMainFunction;
            // The field is written before SubFunction is set. The sub function setter compares its
            // high nibble with MainFunction, so it then finds a match and does not write the main
            // function again.
            m_enMainFunction = value;
            PropertyChanged("MainFunction", enOldMainFunction, m_enMainFunction);
            // reset SubFunction accordingly
            switch (m_enMainFunction)
            {
              case ButtonMainFunction.Switch:
                if (ControlPhilosophy == ButtonControlPhilosophy.TwoButton)
                {
                  SubFunction = ButtonFunction.SwitchTwoButton;
                }
                else
                {
                  SubFunction = ButtonFunction.SwitchToggle;
                }
                break;
              case ButtonMainFunction.Dim:
                if (ControlPhilosophy == ButtonControlPhilosophy.TwoButton)
                {
                  SubFunction = ButtonFunction.DimTwoButton;
                }
                else
                {
                  SubFunction = ButtonFunction.DimOnBrighter;
                }
                break;
              case ButtonMainFunction.Blinds:
                if (ControlPhilosophy == ButtonControlPhilosophy.TwoButton)
                {
                  SubFunction = ButtonFunction.BlindsTwoButton;
                }
                else
                {
                  SubFunction = ButtonFunction.BlindsUpEIB;
                }
                break;
              case ButtonMainFunction.SceneOld:
                SubFunction = ButtonFunction.Scene1;
                break;
              case ButtonMainFunction.SceneNew:
                // Without a root the general settings cannot be reached, so the sub function falls
                // back to SceneRecall.
                if (null != this.Root)
                {
                  GeneralSettings clGenSet = this.Root.GeneralSettings;
                  if (ScenePhilosophy.NewConcept == clGenSet.ScenePhilosophy)
                  {
                    SubFunction = ButtonFunction.SceneRecall;
                  }
                  else
                  {
                    SubFunction = ButtonFunction.SceneRecallSave;
                  }
                }
                else
                {
                  SubFunction = ButtonFunction.SceneRecall;
                }
                break;
              case ButtonMainFunction.Value:
                SubFunction = ButtonFunction.Value;
                break;
            }
            // changing the button function changes the number of used 
            // objects so any graphic symbols refering to the objects must
            // be updated (Undo/redo)
            if (null != Parent)
            {
              SetSymbolTextDefaultValues();
            }
            // Immediate functions are a special case: they are executed
            // immediately and are not suspendable
            switch (MainFunction)
            {
              case ButtonMainFunction.Switch:
              case ButtonMainFunction.Dim:
              case ButtonMainFunction.Blinds:
                // never change lock behavior
                break;

              // Every main function other than Switch, Dim and Blinds forces the lock behavior to
              // KeepStateAndLock.
              default:
                // executed functions have to behave stateless
                // because of no continuation on return
                LockBehavior = LockBehavior.KeepStateAndLock;
                break;
            }
            // set maginifier visible if necessary
            ResetStateComObjectVisible();
            // show just necessary property groups
            PropertyVisibilityChanged();
            // show just necessary communication objects
            CommunicationObjectVisibilityChanged();
            // end undo transaction
            EndUndoTransaction(clUU, true); // ok
          }
          catch (System.Exception clEx)
          {
            EndUndoTransaction(clUU, false); // error
            throw;
          }
        }
      }
    }

    /// <exclude/>
    [LocalizedText(">>ElementButton_SubFunctionSwitch", "2|PropCategory_Function")]
    [AffectsCommunicationObjectVisibility]
    [DefaultValue(ButtonFunction.SwitchTwoButton)]
    [DisplayOrder(220)]
    [AffectsPropertyVisibility]
    public override ButtonFunction SubFunction
    {
      get
      {
        return m_enSubFunction;
      }
      set
      {
        if (value != m_enSubFunction)
        {
          // Masking with NetworkStream isolates the function group bits, so every sub function of
          // the Navigation, Browser or NetworkStream group is reported.
          switch (value & ButtonFunction.NetworkStream)
          {
            case ButtonFunction.Navigation:
            case ButtonFunction.Browser:
            case ButtonFunction.NetworkStream:
              ReportPropertyOutOfRange("SubFunction", value);
              break;
          }

          ParentUndoUnit clUU = StartUndoTransaction(false, null);
          try
          {
            // check if associations have to be deleted
            CheckOkToDeleteAssociations("SubFunction", value);
            // A sub function whose high nibble differs from the current main function changes the
            // main function as well. The field is written directly, which bypasses the
            // compatibility check in the MainFunction setter.
            if ((value & (ButtonFunction)0xF0) != (ButtonFunction)MainFunction)
            {
              CheckOkToDeleteAssociations("MainFunction", (ButtonMainFunction)((byte)value & 0xF0));
              ButtonMainFunction enOldMainFunction = MainFunction;
              ButtonMainFunction enNewMainFunction = (ButtonMainFunction)((byte)value & 0xF0);
              m_enMainFunction = enNewMainFunction;
              PropertyChanged("MainFunction", enOldMainFunction, enNewMainFunction);
            }
            ButtonFunction enOldSubFunction = m_enSubFunction;
            m_enSubFunction = value;
            PropertyChanged("SubFunction", enOldSubFunction, m_enSubFunction);
            // changing the button function changes the number of used
            // objects so any graphic symbols refering to the objects must
            // be updated (Undo/redo)
            if (null != Parent)
            {
              SetSymbolTextDefaultValues();
            }
            // show just necessary property groups
            PropertyVisibilityChanged();
            // show just necessary communication objects
            CommunicationObjectVisibilityChanged();
            // end undo transaction
            EndUndoTransaction(clUU, true); // ok
          }
          catch (System.Exception clEx)
          {
            EndUndoTransaction(clUU, false); // error
            throw;
          }
        }
      }
    }

    /// <exclude/>
    [AffectsCommunicationObjectVisibility]
    [DisplayOrder(500)]
    [LocalizedText("ElementButton_StateComObjectVisible", "2|PropCategory_Function")]
    public bool StateComObjectVisible
    {
      get
      {
        return m_boStateComObjectVisible;
      }
      set
      {
        if (value != m_boStateComObjectVisible)
        {
          ParentUndoUnit clUU = StartUndoTransaction(false, null);
          try
          {
            // This runs inside the transaction, so an exception thrown here closes the undo unit
            // as failed.
            CheckOkToDeleteAssociations("StateComObjectVisible", value);
            bool boOldState = m_boStateComObjectVisible;
            m_boStateComObjectVisible = value;
            PropertyChanged("StateComObjectVisible", boOldState, m_boStateComObjectVisible);
            // show just necessary communication objects
            CommunicationObjectVisibilityChanged();
            // end undo transaction
            EndUndoTransaction(clUU, true); // ok
          }
          catch (System.Exception clEx)
          {
            EndUndoTransaction(clUU, false); // error
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Sets default symbol and text.
    /// </summary>
    protected override void SetSymbolTextDefaultValues()
    {
      //  skip during import
      if (false == m_boEnableSetSymbolTextDefaultValues)
        return;
      // These locals hold the newly computed defaults, not the previous values.
      SymbolRef clOldSymbolLeft;
      TextRef clOldMarkingLeft;
      SymbolRef clOldSymbolRight;
      TextRef clOldMarkingRight;
      // The new defaults go through the property setters. Each setter decides for itself whether
      // the change is recorded for undo.
      GetDefaultSymbolMarking(
        out clOldSymbolLeft, out clOldMarkingLeft, out clOldSymbolRight, out clOldMarkingRight);
      SymbolLeft = clOldSymbolLeft;
      MarkingLeft = clOldMarkingLeft;
      SymbolRight = clOldSymbolRight;
      MarkingRight = clOldMarkingRight;
    }

    #region State Com Object Visible
    //------------------------------------------------------------------------
    // Method:    ShouldSerializeStateComObjectVisible
    // FullName:  Ixlavik.TouchPanel2V20.BusinessLogic.FunctionButton.ShouldSerializeStateComObjectVisible
    // Access:    private 
    // Returns:   bool
    //------------------------------------------------------------------------
    private bool ShouldSerializeStateComObjectVisible()
    {
      // The flag is serialized only when it differs from the default derived from MainFunction.
      return !(m_boStateComObjectVisible == GetDefaultStateComObjectVisible());
    }

    //------------------------------------------------------------------------
    // Method:    ResetStateComObjectVisible
    // FullName:  Ixlavik.TouchPanel2V20.BusinessLogic.FunctionButton.ResetStateComObjectVisible
    // Access:    private 
    //------------------------------------------------------------------------
    private void ResetStateComObjectVisible()
    {
      // reset State ComObject Visible On Reset
      StateComObjectVisible = GetDefaultStateComObjectVisible();
    }

    //------------------------------------------------------------------------
    // Method:    GetDefaultStateComObjectVisible
    // FullName:  Ixlavik.TouchPanel2V20.BusinessLogic.FunctionButton.GetDefaultStateComObjectVisible
    // Access:    private 
    // Returns:   bool
    //------------------------------------------------------------------------
    private bool GetDefaultStateComObjectVisible()
    {
      // Only Switch and Dim show the state communication object by default.
      switch (MainFunction)
      {
        case ButtonMainFunction.Switch:
        case ButtonMainFunction.Dim:
          return true;
        default:
          return false;
      }
    }
    #endregion State Com Object Visible

    #region Deserialize
    /// <summary>
    /// Constructor for deserialization.
    /// </summary>
    protected FunctionButton(SerializationInfo clInfo, StreamingContext clContext)
      : base(clInfo, clContext)
    {
    }
    #endregion Deserialize
  }
}
