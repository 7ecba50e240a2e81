namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// Gives a UICommand access to the state of one of its UI items.
	/// </summary>
	public interface IUpdateUIState
	{
		/// <summary>
		/// Enables or disables the item.
		/// </summary>
		void Enable(bool boEnable);

		/// <summary>
		/// Sets the check state of the item.
		/// </summary>
		void SetCheck(bool boCheck);

		/// <summary>
		/// Sets the text of the item.
		/// </summary>
		void SetText(string strText);
	}
}
