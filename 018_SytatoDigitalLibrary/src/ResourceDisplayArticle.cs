/*
 * Abstract base for an article taken from a resource. Subclasses supply its name, titles,
 * position, text range, neighbouring articles, saved-string form, equality and ordering. All three
 * public GetRichTextContent overloads call one protected core method, and the shorter ones fill in
 * default settings and WorkState.None. The untyped comparison is passed on to
 * ComparableImpl.CompareToObject.
 */
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public abstract class ResourceDisplayArticle : ResourceObject, IComparable, IComparable<ResourceDisplayArticle>
    {
        protected ResourceDisplayArticle(Resource resource)
            : base(resource)
        {
        }

        public abstract string Name { get; }

        public abstract string Title { get; }

        public abstract ReadOnlyCollection<RichTextElement> RichTextTitle { get; }

        public abstract ResourcePosition Position { get; }

        public abstract ResourceTextRange TextRange { get; }

        public abstract ResourceDisplayArticle PreviousArticle { get; }

        public abstract ResourceDisplayArticle NextArticle { get; }

        public abstract bool IsPopup { get; }

        public abstract string SaveToString();

        public abstract bool Equals(ResourceDisplayArticle other);

        /// <summary>
        /// Equals and GetHashCode are both left to subclasses, which must keep articles that
        /// compare equal returning the same hash code.
        /// </summary>
        public abstract override bool Equals(object obj);

        public abstract override int GetHashCode();

        public abstract int CompareTo(ResourceDisplayArticle other);

        /// <summary>
        /// Gets the rich text of the article.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> GetRichTextContent()
        {
            // A new ResourceRichTextSettings is built on each call, so separate calls never share
            // one settings instance.
            return GetRichTextContentCore(new ResourceRichTextSettings(), WorkState.None);
        }

        public ReadOnlyCollection<RichTextElement> GetRichTextContent(IWorkState state)
        {
            return GetRichTextContentCore(new ResourceRichTextSettings(), state);
        }

        public ReadOnlyCollection<RichTextElement> GetRichTextContent(ResourceRichTextSettings settings, IWorkState state)
        {
            return GetRichTextContentCore(settings, state);
        }

        protected abstract ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state);

        /// <summary>
        /// This is an explicit implementation, so the untyped CompareTo is reached only through an
        /// IComparable reference.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return ComparableImpl.CompareToObject(this, obj);
        }
    }

}//end of namespace Sytato.DigitalLibrary
