/*
 * Lets XAML markup look up strings by key in this assembly's OurResources table, by giving its
 * ResourceManager to the shared base extension.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using Sytato.Utility.Windows.Markup;
    using System.Resources;
    using System.Windows.Markup;

    public sealed class ResourceExtension : ResourceExtensionBase
    {
        public ResourceExtension()
        {
        }

        public ResourceExtension(string strKey) : base(strKey)
        {
        }

        protected override ResourceManager ResourceManager
        {
            get { return OurResources.ResourceManager; }
        }
    }
}
