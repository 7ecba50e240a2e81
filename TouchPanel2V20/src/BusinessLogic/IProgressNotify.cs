namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Progress display of a long operation (image creation, transfer).
	/// </summary>
	public interface IProgressNotify
	{
		/// <summary>
		/// Sets the progress to sdwCurrent of sdwTotal.
		/// </summary>
		void SetProgress(int sdwCurrent, int sdwTotal);

		/// <summary>
		/// Sets the text describing the current step.
		/// </summary>
		void SetText(string strText);

		/// <summary>
		/// True when the user has asked to cancel.
		/// </summary>
		bool HasUserCancelled
		{
			get;
		}
	}
}
