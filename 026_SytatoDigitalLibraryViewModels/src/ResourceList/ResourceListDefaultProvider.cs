using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Represents the default resource list, which has only a title and cannot be saved.
    /// </summary>
    public class ResourceListDefaultProvider : ResourceListProvider
    {
        private readonly string m_strTitle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListDefaultProvider"/> class.
        /// </summary>
        /// <param name="strTitle">A <see cref="System.String"/>.</param>
        public ResourceListDefaultProvider(string strTitle)
        {
            m_strTitle = strTitle;
        }

        /// <summary>
        /// Gets the title of the <see cref="ResourceListDefaultProvider"/>.
        /// </summary>
        /// <value>The <see cref="System.String"/>.</value>
        public override string Title
        {
            get { return m_strTitle; }
        }

        /// <summary>
        /// Gets the kind of this <see cref="ResourceListProvider"/>.
        /// </summary>
        public override string Name
        {
            // There is no registered kind for the default list, so asking for its Name throws.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets a value indicating whether the specified <paramref name="other"/> object is equal to the current object.
        /// </summary>
        /// <param name="other">The other object used for comparison.</param>
        public override bool Equals(ResourceListProvider other)
        {
            return Equals(other as ResourceListDefaultProvider);
        }

        /// <summary>
        /// Gets value indicating whether the specified <paramref name="other" /> object is equal to the current object.
        /// </summary>
        /// <param name="other">The other object used for comparison.</param>
        public bool Equals(ResourceListDefaultProvider other)
        {
            // Every default provider equals every other regardless of title, which is why
            // GetHashCode can return a constant.
            return other != null;
        }

        /// <summary>
        /// Determines whether the objects are equal.
        /// </summary>
        /// <param name="obj">The object.</param>
        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceListDefaultProvider);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Retrieves a collection of Resource IDs, in sorted order.
        /// </summary>
        /// <returns>A collection of resource IDs.</returns>
        protected override ReadOnlyCollection<string> GetSortedResourceIdsCore(IWorkState state)
        {
            // Returns null rather than an empty list; callers of this provider must treat null as
            // having no explicit id list.
            return null;
        }

        /// <summary>
        /// Saves the specified <paramref name="builder"/>.
        /// </summary>
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            // Always throws, so anything that saves providers must not pass a default provider
            // here.
            throw new InvalidOperationException(@"Default cannot be saved.");
        }
    }
}
