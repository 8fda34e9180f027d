using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.RichText;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
    /// <summary>
    /// Represents metadata of a resource.
    /// </summary>
    public sealed class LegacyResourceMetadata : StandardResourceMetadata
    {
        /// <summary>
        /// Creates a new instance of the <see cref="LegacyResourceMetadata"/>.
        /// </summary>
        public LegacyResourceMetadata()
        {
            // Starts empty so Owners keeps its [NotNull] contract before anything is assigned. The
            // base constructor without arguments runs first and sets up the inherited lists.
            m_listOwners = ListUtility.CreateReadOnlyCollection<string>();
        }

        private ReadOnlyCollection<string> m_listOwners;

        /// <summary>
        /// Gets or sets the creator of this resource.
        /// </summary>
        [CanBeNull]
        public string Creator { get; set; }

        /// <summary>
        /// Gets or sets the internal name of this resource.
        /// </summary>
        [CanBeNull]
        public string InternalName { get; set; }

        /// <summary>
        /// Gets or sets the owner resource IDs for this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Owners
        {
            get { return m_listOwners; }
            // Null becomes an empty list, and the sequence is snapshotted as it is for the base
            // class lists.
            set { m_listOwners = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }
    }
}
