/*
 * Supplies markup with strings looked up by key from this assembly's resources, through the
 * resource manager it hands to its base class.
 */
using System.Resources;
using Sytato.Utility.Windows.Markup;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Gets resource strings from the local resource files.
    /// </summary>
    public sealed class ResourceExtension : ResourceExtensionBase
    {
        public ResourceExtension()
        {
        }

        public ResourceExtension(string strKey) : base(strKey)
        {
        }

        /// <summary>
        /// The manager the base class reads keyed strings from.
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager { get { return OurResources.ResourceManager; } }
    }
}
