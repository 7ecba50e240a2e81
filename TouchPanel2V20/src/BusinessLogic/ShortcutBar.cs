using System;

using Ixlavik.TouchPanel2V20.BusinessLogic.Security;
using Ixlavik.TouchPanel2V20.V30.BusinessLogic;
using Ixlavik.TouchPanel2V20.UIControls;

using EIBA.Tp;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Represents a Shortcut navigation bar inside a page.
	/// </summary>
	[LocalizedText("ElementClass_ShortcutBar")]
	[UIImage(UIElementImageIndex.ShortcutBar)]
	[Serializable()]
	public class ShortcutBar : VisualElement
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortcutBar"/> class.
		/// </summary>
		public ShortcutBar()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the type of the possible child element.
		/// </summary>
		/// <value>
		/// The type of the possible child element.
		/// </value>
		public override Type[] PossibleChildTypes
		{
			get { return new Type[] { typeof (NavigationButton) }; }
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
			int sdwCount = base.CanAddChildren(clType);
			if (sdwCount != 0)
			{
				if (clType == typeof (NavigationButton))
				{
					// A bar holds at most 3 navigation buttons. The clamp keeps the result at 0 if
					// more are present.
					sdwCount = 3 - Children.GetCountOfType(clType);
					if (sdwCount < 0)
						sdwCount = 0;
				}
			}
			return sdwCount;
		}

		/// <summary>
		/// Appends the image representation of the element to the specified CreateImageContext.
		/// </summary>
		/// <param name="ctxt">The CreateImageContext.</param>
		public override void CreateImage(CreateImageContext ctxt)
		{
			// Do nothing! This is handled by the NavigationButtons.
		}
		
		/// <summary>
		/// Loads the element from the specified Image.
		/// </summary>
		/// <param name="ctxt">The context.</param>
		/// <exception cref="LoadImageException">In the following conditions:<br />
		/// - There are not enough bytes in the image.<br />
		/// - The element size (which is passed as an argument) ist not correct.<br />
		/// - The application image contains an unknown parameter.
		/// </exception>
		public override void LoadFromImage(LoadImageContext ctxt)
		{
			// Do nothing! This is handled by the NavigationButtons.
		}

		/// <summary>
		/// Determines whether the specified PropertyDescriptor is visible in
		/// the properties window.
		/// </summary>
		/// <param name="prop">The PropertyDescriptor to test.</param>
		/// <returns>
		/// true, if visible; otherwise, false.
		/// </returns>
		protected override bool IsPropertyVisible(System.ComponentModel.PropertyDescriptor prop)
		{
			// Every property is hidden, so the bar exposes nothing in the properties window.
			return false;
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
			if (!base.CanMoveElement(clElement, sdwIndex))
				return false;

			// Can't move a child out of the shortcut bar if there is no other
			// navigation button to the same page
			if ((clElement is NavigationButton) &&
				((NavigationButton)clElement).SubFunction == ButtonFunction.Navigation)
			{
				NavigationButton clButton = (NavigationButton)clElement;
				PageRef clPageID = clButton.PageID;

				// The check applies only to buttons that point to an existing page other than the
				// main navigation page. Empty or unresolved targets may always be moved.
				if ((clPageID != null) && !clPageID.IsEmpty &&
					(clPageID != PageRef.MainNavigationPage) &&
					(Root.GetPage(clPageID) != null))
				{
					// Usages are collected from the main navigation page tree, and the button
					// being moved is excluded. Moving the last navigation button for a page out of
					// the bar is refused, so the bar always keeps at least one path to that page.
					ResourceUsage[] astrResourceUsage =
						Root.MainNavigationPage.GetResourceUsage(clPageID, true);

					// Check if there ar other navigation buttons to the page.
					bool blHasOtherButtons = false;
					foreach (ResourceUsage clResourceUsage in astrResourceUsage)
					{
						if ((clResourceUsage.Element is NavigationButton) &&
							(((NavigationButton)clResourceUsage.Element).SubFunction ==
							ButtonFunction.Navigation) &&
							(clResourceUsage.Element != clElement))
						{
							blHasOtherButtons = true;
							break;
						}
					}

					if (!blHasOtherButtons)
						return false;
				}
			}

			return true;
		}
		


		#endregion

		#region ISerializable

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortcutBar"/> class.
		/// </summary>
		/// <param name="clInfo">The SerializationInformation to deserialize the data from.</param>
		/// <param name="clContext">The StreamingContext.</param>
		protected ShortcutBar(System.Runtime.Serialization.SerializationInfo clInfo, System.Runtime.Serialization.StreamingContext clContext)
			: base(clInfo, clContext)
		{}

		#endregion

	}
}
