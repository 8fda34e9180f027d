/*
 * Markup extension that resolves resource keys, given to the constructor or otherwise left to the
 * base class, against OurResources.ResourceManager.
 */
using System.Resources;
using Sytato.Utility.Windows.Markup;

namespace Sytato.DigitalLibrary.Resources
{
	public sealed class ResourceExtension
		: ResourceExtensionBase
	{
		public ResourceExtension()
		{
		}

		public ResourceExtension(
			string strKey)
			: base(strKey)
		{
		}

		protected override System.Resources.ResourceManager ResourceManager
		{
			get
			{
				return OurResources.ResourceManager;
			}
		}
	}
}
