using System.Xml.Linq;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// A markup kind with no settings of its own: cloning makes a new instance, saving writes an
    /// empty element, and loading reads nothing.
    /// </summary>
    public sealed class ShowAllArticlesResourceMarkup : ResourceMarkup
    {
        protected override ResourceMarkup CloneCore()
        {
            return new ShowAllArticlesResourceMarkup();
        }

        protected internal override XElement SaveCore()
        {
            return new XElement("ShowAllArticlesResourceMarkup");
        }

        /// <summary>
        /// Nothing to read back, since SaveCore writes no attributes or children.
        /// </summary>
        protected override void Load(XElement xElement)
        {
        }
    }
}
