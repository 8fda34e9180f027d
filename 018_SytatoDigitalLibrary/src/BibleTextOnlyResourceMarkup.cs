/*
 * A markup kind with no settings of its own: cloning makes a new instance, saving writes an empty
 * element, and loading reads nothing.
 */
using System.Xml.Linq;

namespace Sytato.DigitalLibrary
{
    public sealed class BibleTextOnlyResourceMarkup : ResourceMarkup
    {
        protected override ResourceMarkup CloneCore()
        {
            return new BibleTextOnlyResourceMarkup();
        }

        protected internal override XElement SaveCore()
        {
            return new XElement("BibleTextOnlyResourceMarkup");
        }

        /// <summary>
        /// Nothing to read back, since SaveCore writes no attributes or children.
        /// </summary>
        protected override void Load(XElement xElement)
        {
        }
    }
}
