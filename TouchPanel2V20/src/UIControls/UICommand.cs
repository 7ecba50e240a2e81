using System.Windows.Forms;

namespace Ixlavik.TouchPanel2V20.UIControls
{
	/// <summary>
	/// A user command behind a menu item, toolbar button or status-bar panel. UICommandManager
	/// runs it and asks it for the state of its UI items.
	/// </summary>
	public abstract class UICommand
	{
		/// <summary>
		/// Runs the command; owner is the form that was active when it was invoked.
		/// </summary>
		public abstract void Execute(IWin32Window owner);

		/// <summary>
		/// True if all changes of the command must be undone as one step.
		/// </summary>
		public abstract bool NeedsParentUndoUnit();

		/// <summary>
		/// Sets the state of a UI item of the command. By default the command is available.
		/// </summary>
		public virtual void UpdateUIState(IUpdateUIState clState)
		{
			clState.Enable(true);
		}
	}
}
