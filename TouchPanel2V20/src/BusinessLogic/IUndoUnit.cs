namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// One step the UndoManager can undo or redo.
	/// </summary>
	public interface IUndoUnit
	{
		/// <summary>
		/// Reverts the step; the opposite step is recorded in clUndoManager.
		/// </summary>
		void Do(UndoManager clUndoManager);

		/// <summary>
		/// Text shown to the user (undo/redo menu).
		/// </summary>
		string Description
		{
			get;
		}

		/// <summary>
		/// Text for tracing.
		/// </summary>
		string InternalDescription
		{
			get;
		}
	}
}
