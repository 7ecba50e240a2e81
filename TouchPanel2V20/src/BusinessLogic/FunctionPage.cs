/*
 * Makes a page that a new instance fills with a ShortcutBar child and that holds at most one such
 * bar, kept at index 0. No field stores whether the bar is shown: ShortcutBarVisible reads the
 * child list, and setting it adds or deletes the bar through AddChild or DeleteChild. Those two
 * overrides raise the ShortcutBarVisible notification whenever a bar passes through them.
 * CanAddChildren, CanMoveElement, CanAddCopyOf and GetChildDefaultPosition reserve index 0 for the
 * bar while it is present.
 */
using System;
using System.Runtime.Serialization;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
  /// <summary>
  /// Implements the function page element
  /// </summary>
  [Serializable]
  [LocalizedText("ElementClass_FunctionPage")]
  [UIImage(UIElementImageIndex.FunctionPage)]
  public class FunctionPage : Page
  {
    /// <summary>
    /// Contructor.
    /// </summary>
    public FunctionPage() :
      base(null)
    {
      // add shortcut bar
      InternalAddChild(new ShortcutBar());
    }

    /// <summary>
    /// Gets or sets whether the shortcut bar is shown.
    /// </summary>
    [System.ComponentModel.DefaultValue(true)]
    [DisplayOrder(150)]
    [LocalizedText("ElementPage_ShortcutBarVisible", "1|PropCategory_Appearance")]
    public bool ShortcutBarVisible
    {
      get
      {
        // Looking up Children by type returns the bar or null, so visibility is simply whether a
        // bar child exists.
        ShortcutBar clShortcutBar = (ShortcutBar)Children[typeof(ShortcutBar)];
        return (null != clShortcutBar);
      }
      set
      {
        // Comparing against the derived value turns a repeated set into a no-op, so no child is
        // added or removed twice.
        if (value != ShortcutBarVisible)
        {
          if (true == value)
          {
            // check shortcut bar exists
            ShortcutBar clShortcutBar = (ShortcutBar)Children[typeof(ShortcutBar)];
            if (null == clShortcutBar)
            {
              // add shortcut bar
              clShortcutBar = new ShortcutBar();
              // Index 0 puts the bar first, the slot the other overrides keep free for it.
              AddChild(clShortcutBar, 0);
            }
          }
          else
          {
            ShortcutBar clShortcutBar = (ShortcutBar)Children[typeof(ShortcutBar)];
            if (null != clShortcutBar)
            {
              DeleteChild(clShortcutBar);
            }
          }
          // The old value is always the opposite of the new one, because this line runs only when
          // the value actually changed.
          PropertyChangedNoUndo("ShortcutBarVisible", !value, value);
        }
      }
    }
    
    /// <exclude/>
    public override Type[] PossibleChildTypes
    {
      get
      {
        // A new ten-entry array is built on each read, so callers can change it without affecting
        // the page.
        Type[] vPossibleChildTypes = new Type[10];
        vPossibleChildTypes[0] = typeof(FunctionButton);
        vPossibleChildTypes[1] = typeof(BoolState);
        vPossibleChildTypes[2] = typeof(ValueState);
        vPossibleChildTypes[3] = typeof(ValueView);
        vPossibleChildTypes[4] = typeof(ValueSet);
        vPossibleChildTypes[5] = typeof(ThermostatControl);
        vPossibleChildTypes[6] = typeof(SwitchControl);
        vPossibleChildTypes[7] = typeof(PictureBox);
        vPossibleChildTypes[8] = typeof(Container);
        vPossibleChildTypes[9] = typeof(ShortcutBar);
        return vPossibleChildTypes;
      }
    }
    
    /// <exclude/>
    //------------------------------------------------------------------------
    // Ixlavik.TouchPanel2V20.BusinessLogic.FunctionPage.GetChildDefaultPosition
    //------------------------------------------------------------------------
    protected override int GetChildDefaultPosition(Element clChild)
    {
      // New bars go to index 0 by default; every other child falls back to the base placement.
      if (clChild is ShortcutBar)
        return 0;
      return base.GetChildDefaultPosition(clChild);
    }

    /// <exclude/>
    //------------------------------------------------------------------------
    // Ixlavik.TouchPanel2V20.BusinessLogic.FunctionPage.CanAddChildren
    //------------------------------------------------------------------------
    public override int CanAddChildren(System.Type clType)
    {
      // perform upper test
      int sdwRetVal = base.CanAddChildren(clType);
      // check shortcut bar
      if (0 != sdwRetVal && clType == typeof(ShortcutBar))
      {
        // Only a nonzero base result is narrowed: with a bar already present the answer becomes 0,
        // otherwise 1. For example, if the base allows 5 bars and none exists, the result is 1.
        if (null != Children[clType])
          sdwRetVal = 0;
        else
          sdwRetVal = 1;
      }
      return sdwRetVal;
    }

    /// <exclude/>
    //------------------------------------------------------------------------
    // Ixlavik.TouchPanel2V20.BusinessLogic.FunctionPage.CanMoveElement
    //------------------------------------------------------------------------
    public override bool CanMoveElement(Element clElement, int sdwIndex)
    {
      // While the bar is shown, only the bar itself may be moved to index 0. Any other element at
      // index 0 is refused, so the bar cannot be displaced.
      if (0 == sdwIndex && true == ShortcutBarVisible && false == (clElement is ShortcutBar))
        return false;
      return base.CanMoveElement(clElement, sdwIndex);
    }

    /// <exclude/>
    //------------------------------------------------------------------------
    // Ixlavik.TouchPanel2V20.BusinessLogic.FunctionPage.CanAddCopyOf
    //------------------------------------------------------------------------
    public override bool CanAddCopyOf(Element clOriginal, int sdwIndex)
    {
      // While the bar is shown, no copy may be inserted at index 0, whatever its type.
      if (0 == sdwIndex && true == ShortcutBarVisible)
        return false;
      return base.CanAddCopyOf(clOriginal, sdwIndex);
    }

    /// <exclude/>
    //------------------------------------------------------------------------
    // Ixlavik.TouchPanel2V20.BusinessLogic.FunctionPage.AddChild
    //------------------------------------------------------------------------
    public override void AddChild(Element clChild, int sdwIndex)
    {
      // The base insert runs first, so listeners that read ShortcutBarVisible on the notification
      // already see the bar in Children.
      base.AddChild(clChild, sdwIndex);
      if (clChild is ShortcutBar)
      {
        PropertyChangedNoUndo("ShortcutBarVisible", false, true);
      }
    }

    /// <exclude/>
    //------------------------------------------------------------------------
    // Ixlavik.TouchPanel2V20.BusinessLogic.FunctionPage.DeleteChild
    //------------------------------------------------------------------------
    public override void DeleteChild(Element child)
    {
      // The base removal runs first, so ShortcutBarVisible already reads false when the
      // notification goes out.
      base.DeleteChild(child);
      if (child is ShortcutBar)
      {
        PropertyChangedNoUndo("ShortcutBarVisible", true, false);
      }
    }

    /// <exclude/>
    public override ParamDesc ParamDesc
    {
      get
      {
        return ParamDesc.PageFunction;
      }
    }

    #region Deserialize
    /// <summary>
    /// Constructor for deserialization.
    /// </summary>
    protected FunctionPage(SerializationInfo clInfo, StreamingContext clContext)
      : base(clInfo, clContext) 
    {
    }
    #endregion Deserialize
  }
}
