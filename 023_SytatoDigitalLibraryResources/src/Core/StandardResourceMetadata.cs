using System;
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
    public class StandardResourceMetadata : IResourceMetadata
    {
        /// <summary>
        /// Creates a new instance of the <see cref="StandardResourceMetadata"/>.
        /// </summary>
        public StandardResourceMetadata() : this(metadata: null) { }

        /// <summary>
        /// Copy constructor behind CreateFromMetadata. Every collection field is first set to an
        /// empty read-only collection so the [NotNull] getters hold even when no source is given or
        /// a source list is skipped.
        /// </summary>
        private StandardResourceMetadata(IResourceMetadata metadata)
        {
            m_listAlternateResourceIds = ListUtility.CreateReadOnlyCollection<string>();
            m_listTitles = ListUtility.CreateReadOnlyCollection<string>();
            m_listAbbreviatedTitles = ListUtility.CreateReadOnlyCollection<string>();
            m_listAuthors = ListUtility.CreateReadOnlyCollection<string>();
            m_listSubjects = ListUtility.CreateReadOnlyCollection<string>();
            m_listLanguages = ListUtility.CreateReadOnlyCollection<LanguageName>();
            m_listPublishers = ListUtility.CreateReadOnlyCollection<string>();
            m_listTraits = ListUtility.CreateReadOnlyCollection<string>();
            m_listDescription = ListUtility.CreateReadOnlyCollection<RichTextElement>();
            m_listExtendedCopyright = ListUtility.CreateReadOnlyCollection<RichTextElement>();
            m_dictCitationFields = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            m_listMilestoneIndexes = ListUtility.CreateReadOnlyCollection<IResourceMilestoneIndexMetadata>();
            m_listResourceDisplayParts = ListUtility.CreateReadOnlyCollection<IResourceDisplayPartMetadata>();
            m_alternateIsbnWithTypePairs = ListUtility.CreateReadOnlyCollection<KeyValuePair<string, string>>();
            // A null source leaves every scalar property at its default and every collection
            // empty, the same state as the public constructor.
            if (metadata != null)
            {
                ResourceId = metadata.ResourceId;
                Version = metadata.Version;
                MetadataLanguage = metadata.MetadataLanguage;
                ResourceType = metadata.ResourceType;
                Category = metadata.Category;
                PublicationDate = metadata.PublicationDate;
                ElectronicPublicationDate = metadata.ElectronicPublicationDate;
                SeriesTitle = metadata.SeriesTitle;
                Copyright = metadata.Copyright;
                CoverImageUri = metadata.CoverImageUri;
                PrimaryIsbnWithTypePair = metadata.PrimaryIsbnWithTypePair;
                // The source's collections are shared by reference, not copied; they are read-only
                // wrappers, so this object cannot change them through its own fields, but a later
                // setter call here replaces the field rather than touching the source.
                m_listAlternateResourceIds = metadata.AlternateResourceIds;
                m_listTitles = metadata.Titles;
                m_listAbbreviatedTitles = metadata.AbbreviatedTitles;
                m_listAuthors = metadata.Authors;
                m_listSubjects = metadata.Subjects;
                m_listLanguages = metadata.Languages;
                m_listPublishers = metadata.Publishers;
                m_listTraits = metadata.Traits;
                m_listDescription = metadata.Description;
                m_listExtendedCopyright = metadata.ExtendedCopyright;
                // Citation fields are rewrapped, so the result always holds the concrete
                // ReadOnlyDictionary type the field needs, whatever IDictionary the source
                // returns.
                m_dictCitationFields = new ReadOnlyDictionary<string, string>(metadata.CitationFields);
                m_listMilestoneIndexes = metadata.MilestoneIndexes;
                // NOTE: Intentionally does not copy ResourceDisplayParts.
                m_listResourceDisplayParts = ListUtility.CreateReadOnlyCollection<IResourceDisplayPartMetadata>();
                // The ISBN pairs are taken from the source as they are; display parts stay empty
                // (see the note above), so a copy never carries them over.
                m_alternateIsbnWithTypePairs = metadata.AlternateIsbnWithTypePairs;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StandardResourceMetadata"/> from the metadata in the provided <see cref="IResourceMetadata"/>.
        /// </summary>
        /// <param name="metadata">A <see cref="IResourceMetadata"/> providing the basis for this object.</param>
        /// <returns>A new instance of the <see cref="StandardResourceMetadata"/>.</returns>
        [NotNull]
        public static StandardResourceMetadata CreateFromMetadata([CanBeNull] IResourceMetadata metadata)
        {
            // A null argument yields a default instance rather than an exception, which is what
            // lets the return value be [NotNull].
            StandardResourceMetadata result;
            if (metadata == null)
            {
                result = new StandardResourceMetadata();
            }
            else
            {
                result = new StandardResourceMetadata(metadata);
            }
            return result;
        }

        #region privately implemented IResourceMetadata

        /// <summary>
        /// These explicit implementations hand back the concrete read-only collections the
        /// interface asks for, while the public properties of the same names expose them as
        /// IEnumerable so that callers can assign any sequence.
        /// </summary>
        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.AlternateResourceIds
        {
            get { return m_listAlternateResourceIds; }
        }

        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.Titles
        {
            get { return m_listTitles; }
        }

        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.AbbreviatedTitles
        {
            get { return m_listAbbreviatedTitles; }
        }

        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.Authors
        {
            get { return m_listAuthors; }
        }

        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.Subjects
        {
            get { return m_listSubjects; }
        }

        [NotNull]
        ReadOnlyCollection<LanguageName> IResourceMetadata.Languages
        {
            get { return m_listLanguages; }
        }

        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.Publishers
        {
            get { return m_listPublishers; }
        }

        [NotNull]
        ReadOnlyCollection<string> IResourceMetadata.Traits
        {
            get { return m_listTraits; }
        }

        [NotNull]
        ReadOnlyCollection<RichTextElement> IResourceMetadata.Description
        {
            get { return m_listDescription; }
        }

        [NotNull]
        ReadOnlyCollection<RichTextElement> IResourceMetadata.ExtendedCopyright
        {
            get { return m_listExtendedCopyright; }
        }

        [NotNull]
        IDictionary<string, string> IResourceMetadata.CitationFields
        {
            get { return m_dictCitationFields; }
        }

        [NotNull]
        ReadOnlyCollection<IResourceMilestoneIndexMetadata> IResourceMetadata.MilestoneIndexes
        {
            get { return m_listMilestoneIndexes; }
        }

        [NotNull]
        ReadOnlyCollection<KeyValuePair<string, string>> IResourceMetadata.AlternateIsbnWithTypePairs
        {
            get { return m_alternateIsbnWithTypePairs; }
        }

        #endregion

        private ReadOnlyCollection<string> m_listAlternateResourceIds;
        private ReadOnlyCollection<string> m_listTitles;
        private ReadOnlyCollection<string> m_listAbbreviatedTitles;
        private ReadOnlyCollection<string> m_listAuthors;
        private ReadOnlyCollection<string> m_listSubjects;
        private ReadOnlyCollection<LanguageName> m_listLanguages;
        private ReadOnlyCollection<string> m_listPublishers;
        private ReadOnlyCollection<string> m_listTraits;
        private ReadOnlyCollection<RichTextElement> m_listDescription;
        private ReadOnlyCollection<RichTextElement> m_listExtendedCopyright;
        private ReadOnlyDictionary<string, string> m_dictCitationFields;
        private ReadOnlyCollection<IResourceMilestoneIndexMetadata> m_listMilestoneIndexes;
        private ReadOnlyCollection<IResourceDisplayPartMetadata> m_listResourceDisplayParts;
        private ReadOnlyCollection<KeyValuePair<string, string>> m_alternateIsbnWithTypePairs;

        /// <summary>
        /// Gets or sets the resource ID for this resource.
        /// </summary>
        [NotNull]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the list of alternative resource IDs.
        /// </summary>
        [NotNull]
        public IEnumerable<string> AlternateResourceIds
        {
            get { return m_listAlternateResourceIds; }
            // Each collection setter turns null into an empty list and snapshots the sequence into
            // a new read-only list, so a later change to the caller's list, or a lazy query being
            // run again, never alters this object.
            set { m_listAlternateResourceIds = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the resource version for this resource.
        /// </summary>
        [CanBeNull]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the overall language for the metadata itself, or <c>null</c> if not presently known.
        /// </summary>
        [CanBeNull]
        public LanguageName MetadataLanguage { get; set; }

        /// <summary>
        /// Gets or sets the list of titles for this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Titles
        {
            get { return m_listTitles; }
            set { m_listTitles = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the list of abbreviated titles for this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> AbbreviatedTitles
        {
            get { return m_listAbbreviatedTitles; }
            set { m_listAbbreviatedTitles = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the author names associated with this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Authors
        {
            get { return m_listAuthors; }
            set { m_listAuthors = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the resource type for this resource.
        /// </summary>
        [CanBeNull]
        public string ResourceType { get; set; }

        /// <summary>
        /// Gets or sets the category for this resource.
        /// </summary>
        [CanBeNull]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the publication date for this resource.
        /// </summary>
        [CanBeNull]
        public string PublicationDate { get; set; }

        /// <summary>
        /// Gets or sets an electronic publication date for this resource.
        /// </summary>
        [CanBeNull]
        public string ElectronicPublicationDate { get; set; }

        /// <summary>
        /// Gets or sets the series title for this resource.
        /// </summary>
        [CanBeNull]
        public string SeriesTitle { get; set; }

        /// <summary>
        /// Gets or sets the subject terms associated with this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Subjects
        {
            get { return m_listSubjects; }
            set { m_listSubjects = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the languages associated with this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<LanguageName> Languages
        {
            get { return m_listLanguages; }
            set { m_listLanguages = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the publishers for this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Publishers
        {
            get { return m_listPublishers; }
            set { m_listPublishers = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the traits associated with this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<string> Traits
        {
            get { return m_listTraits; }
            set { m_listTraits = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets an unlocalized description of this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<RichTextElement> Description
        {
            get { return m_listDescription; }
            set { m_listDescription = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets a brief copyright statement for this resource.
        /// </summary>
        [CanBeNull]
        public string Copyright { get; set; }

        /// <summary>
        /// Gets or sets the extended copyright information for this resource.
        /// </summary>
        [NotNull]
        public IEnumerable<RichTextElement> ExtendedCopyright
        {
            get { return m_listExtendedCopyright; }
            set { m_listExtendedCopyright = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the URL of a cover image for this resource.
        /// </summary>
        [CanBeNull]
        public Uri CoverImageUri { get; set; }

        /// <summary>
        /// Gets or sets the primary ISBN / type pair for this resource.
        /// </summary>
        [NotNull]
        public KeyValuePair<string, string> PrimaryIsbnWithTypePair { get; set; }

        /// <summary>
        /// Gets or sets the citation fields for this resource.
        /// </summary>
        [NotNull]
        public IDictionary<string, string> CitationFields
        {
            get { return m_dictCitationFields; }
            // A null value becomes an empty dictionary; anything else is copied before it is
            // wrapped, so the caller keeps no live handle. Duplicate keys cannot reach this point,
            // because the source is already a dictionary.
            set { m_dictCitationFields = new ReadOnlyDictionary<string, string>(value == null ? new Dictionary<string, string>() : new Dictionary<string, string>(value)); }
        }

        /// <summary>
        /// Gets or sets the list of milestone indexes for this resource.
        /// </summary>
        /// <seealso cref="IResourceMilestoneIndexMetadata"/>
        [NotNull]
        public IEnumerable<IResourceMilestoneIndexMetadata> MilestoneIndexes
        {
            get { return m_listMilestoneIndexes; }
            set { m_listMilestoneIndexes = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the list of all other ISBN / type pairs for this resource. 
        /// </summary>
        [NotNull]
        public IEnumerable<KeyValuePair<string, string>> AlternateIsbnWithTypePairs
        {
            get { return m_alternateIsbnWithTypePairs; }
            // Same null-to-empty rule as the other lists, but built through ToReadOnlyCollection
            // rather than ToList().AsReadOnly().
            set { m_alternateIsbnWithTypePairs = EnumerableUtility.EmptyIfNull(value).ToReadOnlyCollection(); }
        }

        /// <summary>
        /// Gets or sets the resource's display parts.
        /// </summary>
        /// <seealso cref="IResourceDisplayPartMetadata"/>
        [NotNull]
        public IEnumerable<IResourceDisplayPartMetadata> ResourceDisplayParts
        {
            get { return m_listResourceDisplayParts; }
            set { m_listResourceDisplayParts = EnumerableUtility.EmptyIfNull(value).ToList().AsReadOnly(); }
        }
    }
}
