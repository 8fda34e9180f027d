/*
 * Exposes one numbered article of a StandardResource as a display article. It holds only the
 * resource and the article index, and every name, title, position, range, popup and navigation
 * query is answered by the resource's Internal methods on each access. Equality, hashing and
 * ordering use the resource reference and the index, and ordering is defined only between articles
 * of the same resource. SaveToString writes the index as an "Article" parameter, and
 * CreateDisplayArticleFromParameters reads it back and validates it against the resource.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Wintellect.PowerCollections;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Core
{
    [ObjectiveCVisible]
    public class StandardResourceDisplayArticle : ResourceDisplayArticle, IEquatable<StandardResourceDisplayArticle>, IComparable<StandardResourceDisplayArticle>
    {
        readonly StandardResource m_resource;
        /// <summary>
        /// Index passed to every Internal call on m_resource. The constructor does not check it;
        /// only CreateDisplayArticleFromParameters validates it.
        /// </summary>
        readonly int m_nArticle;

        public StandardResourceDisplayArticle(StandardResource resource, int nArticle)
            : base(resource)
        {
            m_resource = resource;
            m_nArticle = nArticle;
        }

        public Int32 Article { get { return m_nArticle; } }

        public override string Name { get { return m_resource.InternalGetArticleName(m_nArticle); } }

        public override string Title { get { return m_resource.InternalGetArticleTitle(m_nArticle); } }

        public override ReadOnlyCollection<RichTextElement> RichTextTitle { get { return m_resource.InternalGetArticleRichTextTitle(m_nArticle); } }

        public override ResourcePosition Position { get { return m_resource.InternalCreatePositionFromArticle(m_nArticle); } }

        public override ResourceTextRange TextRange { get { return m_resource.InternalGetTextRangeFromArticle(m_nArticle); } }

        public override ResourceDisplayArticle PreviousArticle { get { return m_resource.InternalGetPreviousArticle(m_nArticle); } }

        public override ResourceDisplayArticle NextArticle { get { return m_resource.InternalGetNextArticle(m_nArticle); } }

        public override Boolean IsPopup { get { return m_resource.InternalGetIsPopup(m_nArticle); } }

        /// <summary>
        /// Formats the index with the invariant culture so that CreateDisplayArticleFromParameters
        /// can parse it back, for example article 12 is saved as "12".
        /// </summary>
        public override String SaveToString() { ParametersDictionary pd = m_resource.CreateResourceParameters("Article", StringUtility.FormatInvariant("{0}", m_nArticle)); return pd.ToString(); }

        /// <summary>
        /// The casts to Object compare references and nulls without going through any overloaded ==
        /// operator.
        /// </summary>
        public Boolean Equals(StandardResourceDisplayArticle other) { return (Object)other != null && (Object)m_resource == (Object)other.m_resource && m_nArticle == other.m_nArticle; }

        public override Boolean Equals(ResourceDisplayArticle other) { return Equals(other as StandardResourceDisplayArticle); }

        public override Boolean Equals(Object obj) { return Equals(obj as StandardResourceDisplayArticle); }

        /// <summary>
        /// Combines the same two values that Equals compares, so equal articles get equal hash
        /// codes.
        /// </summary>
        public override Int32 GetHashCode() { return HashCodeUtility.CombineHashCodes(m_resource.GetHashCode(), m_nArticle.GetHashCode()); }

        /// <summary>
        /// A null argument sorts before this article. Articles from different resources have no
        /// order and throw ArgumentException instead.
        /// </summary>
        public Int32 CompareTo(StandardResourceDisplayArticle other) { if ((Object)other == null) { return 1; } if ((Object)m_resource != (Object)other.m_resource) { throw new ArgumentException("Underlying Resources for Positions are different."); } return m_nArticle.CompareTo(other.m_nArticle); }

        public override Int32 CompareTo(ResourceDisplayArticle other) { return CompareTo(other as StandardResourceDisplayArticle); }

        public static ResourceDisplayArticle CreateDisplayArticleFromParameters(StandardResource resource, ParametersDictionary pd)
        {
            #region Preconditions
            if (resource == null) { throw new ArgumentNullException("resource"); }
            if (pd == null) { throw new ArgumentNullException("pd"); }
            #endregion //Preconditions

            // NumberStyles.None rejects signs, whitespace and group separators, so "-1" or " 5"
            // fail parsing. A parsed index must also pass InternalIsValidArticle, and any failure
            // ends in FormatException.
            if (Int32.TryParse(pd["Article"], NumberStyles.None, CultureInfo.InvariantCulture, out Int32 nArticle) && resource.InternalIsValidArticle(nArticle))
            {
                return new StandardResourceDisplayArticle(resource, nArticle);
            }

            throw new FormatException();
        }

        /// <summary>
        /// Returns an empty collection when the resource lacks text-range support or the article
        /// has no text range.
        /// </summary>
        protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state)
        {
            if (Resource.SupportsTextRanges)
            {
                ResourceTextRange textRange = TextRange;
                if (textRange != null) { return textRange.GetRichTextContent(settings, state); }
            }

            return ListUtility.CreateReadOnlyCollection<RichTextElement>();
        }
    }
}
