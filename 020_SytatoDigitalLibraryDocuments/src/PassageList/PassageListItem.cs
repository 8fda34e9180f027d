/*
 * Wraps a single object that is either a DataTypeReference, making a reference item, or a string,
 * making a heading item. The kind and both accessors are derived from the wrapped object's runtime
 * type.
 */
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class PassageListItem
    {
        public static PassageListItem CreateFromReference(DataTypeReference reference)
        {
            return new PassageListItem(reference);
        }

        public static PassageListItem CreateFromHeadingText(string strHeadingText)
        {
            return new PassageListItem(strHeadingText);
        }

        private readonly object m_item;

        internal PassageListItem(object item)
        {
            m_item = item;
        }

        public PassageListItemKind Kind
        {
            // Anything that isn't a DataTypeReference, including null, reports Heading. The
            // accessor for the other kind returns null.
            get { return m_item is DataTypeReference ? PassageListItemKind.Reference : PassageListItemKind.Heading; }
        }

        public DataTypeReference Reference
        {
            get { return m_item as DataTypeReference; }
        }

        public string HeadingText
        {
            get { return m_item as string; }
        }
    }
}
