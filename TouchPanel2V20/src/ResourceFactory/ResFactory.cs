using System.Resources;

namespace Ixlavik.TouchPanel2V20.ResourceFactory
{
	/// <summary>
	/// Access to the string resources of the configurator (Strings.resx)
	/// </summary>
	public static class ResFactory
	{
		/// <summary>
		/// Get the resource manager of the string resources
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return m_clResourceManager; }
		}

		// The SDK names the embedded Strings.resx after the root namespace and its folder path.
		private static ResourceManager m_clResourceManager = new ResourceManager(
			"Ixlavik.TouchPanel2V20.src.ResourceFactory.Strings", typeof(ResFactory).Assembly);
	}
}
