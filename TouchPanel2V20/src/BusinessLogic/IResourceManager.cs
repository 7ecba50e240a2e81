namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// A table of resources (texts, images) addressed by ResourceRef. ChangeResourceUndoUnit
	/// writes a resource back through it.
	/// </summary>
	public interface IResourceManager
	{
		/// <summary>
		/// Sets the resource of clRef to the value got from GetResource; null deletes it.
		/// </summary>
		void SetResource(ResourceRef clRef, object clValue);
	}
}
