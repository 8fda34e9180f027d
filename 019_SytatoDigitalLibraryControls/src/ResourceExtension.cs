using System.Resources;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility.Windows.Markup;

namespace Sytato.DigitalLibrary.Controls
{
    /// <summary>
    /// Gets a string from the resource map
    /// </summary>
    public sealed class ResourceExtension : ResourceExtensionBase
    {
        /// <summary>
        /// Constructor for using the markup extension as an attribute
        /// </summary>
        public ResourceExtension() {}
        /// <summary>
        /// Sets Key property
        /// </summary>
        /// <param name="strKey"></param>
        public ResourceExtension(string strKey) : base(strKey) {}
        /// <summary>
        /// Gets the resource manager 
        /// </summary>
        protected override System.Resources.ResourceManager ResourceManager
        {
            // Every lookup through this extension is served by the OurResources manager, so the
            // keys used in markup must be defined there.
            get { return OurResources.ResourceManager; }
        }
    }
}
