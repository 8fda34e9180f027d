/*
 * A markup extension that takes an optional key and supplies OurResources.ResourceManager to
 * ResourceExtensionBase for resolving it.
 */
using System.Windows.Markup;
using Sytato.Utility.Windows.Markup;

namespace Sytato.Utility.Windows.Controls
{
	public sealed class ResourceExtension : ResourceExtensionBase
	{
		public ResourceExtension()
		{
		}

		public ResourceExtension(string strKey) : base(strKey)
		{
		}

		protected override System.Resources.ResourceManager ResourceManager
		{
			get { return OurResources.ResourceManager; }
		}
	}
}
