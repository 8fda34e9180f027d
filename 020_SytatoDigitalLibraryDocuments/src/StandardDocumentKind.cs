using System;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents
{
    /// <summary>
    /// A standard document kind.
    /// </summary>
    public sealed class StandardDocumentKind : DocumentKind
    {
        #region Constructor

        /// <summary>
        /// Constructs a <see cref="StandardDocumentKind"/> object..
        /// </summary>
        /// <param name="strName">The document kind name.</param>
        /// <param name="fnCreateManager">The delegate for creating a <see cref="DocumentKindManager"/> object for the document kind.</param>
        /// <param name="supportsPublication">Whether the document kind supports publication via Desktop platform.</param>
        /// <param name="supportsCollaboration">Whether the document kind supports collaboration.</param>
        /// <summary>
        /// A kind that supports neither publication nor collaboration.
        /// </summary>
        public StandardDocumentKind(
            string strName,
            Func<DocumentManager, DocumentKindManager> fnCreateManager)
            : this(strName, fnCreateManager, null, false, false)
        {
        }

        /// <summary>
        /// A kind that supports neither publication nor collaboration, named with whether its documents
        /// show list previews and take part in search.
        /// </summary>
        public StandardDocumentKind(
            string strName,
            Func<DocumentManager, DocumentKindManager> fnCreateManager,
            bool supportsListPreviews,
            bool supportsSearch,
            DocumentKindFeatureAvailabilitySettings featureAvailabilitySettings = null)
            : this(strName, fnCreateManager, featureAvailabilitySettings, false, false)
        {
        }

        /// <summary>
        /// A kind that supports neither publication nor collaboration, named with whether it syncs and
        /// whether it is reached through a stub proxy.
        /// </summary>
        public StandardDocumentKind(
            string kindName,
            Func<DocumentManager, DocumentKindManager> managerTypeFactory,
            bool syncable,
            bool stubProxy,
            ApplicationFamily? applicationFamily = null)
            : this(kindName, managerTypeFactory, null, false, false)
        {
            m_applicationFamily = applicationFamily;
        }

        public StandardDocumentKind(
            string strName,
            Func<DocumentManager, DocumentKindManager> fnCreateManager,
            bool supportsPublication,
            bool supportsCollaboration)
            : this(strName, fnCreateManager, null, supportsPublication, supportsCollaboration)
        {
        }

        /// <summary>
        /// Constructs a <see cref="StandardDocumentKind"/> object..
        /// </summary>
        /// <param name="strName">The document kind name.</param>
        /// <param name="fnCreateManager">The delegate for creating a <see cref="DocumentKindManager"/> object for the document kind.</param>
        /// <param name="featureAvailabilitySettings">Feature availability settings for the document kind.</param>
        /// <param name="supportsPublication">Whether the document kind supports publication via Desktop platform.</param>
        /// <param name="supportsCollaboration">Whether the document kind supports collaboration.</param>
        public StandardDocumentKind(
            string strName,
            Func<DocumentManager, DocumentKindManager> fnCreateManager,
            DocumentKindFeatureAvailabilitySettings featureAvailabilitySettings,
            bool supportsPublication,
            bool supportsCollaboration)
            : base(featureAvailabilitySettings)
        {
            Name = strName;

            m_fnCreateManager = fnCreateManager;

            SupportsPublication = supportsPublication;
            SupportsCollaboration = supportsCollaboration;

            // The family starts unset so title lookups use the family-less resource keys until
            // SetApplicationFamily is called.
            m_applicationFamily = null;
        }

        #endregion

        /// <summary>
        /// The sync item types under which older versions synced documents of this kind.
        /// </summary>
        public string[] ObsoleteSyncItemTypes { get; set; }

        #region DocumentKind implementation

        /// <inheritdoc />
        public override string Name { get; }

        /// <inheritdoc />
        public override bool SupportsPublication { get; }

        /// <inheritdoc />
        public override bool SupportsCollaboration { get; }

        /// <inheritdoc />
        public override string GetSingularTitle(Culture culture, DocumentTitleCase intent)
        {
            // Singular and plural titles share one key scheme and differ only in the "Singular" or
            // "Plural" segment.
            return GetTitle(culture, intent, true);
        }

        /// <inheritdoc />
        public override string GetPluralTitle(Culture culture, DocumentTitleCase intent)
        {
            return GetTitle(culture, intent, false);
        }

        /// <inheritdoc />
        public override string GetNewDocumentTitle(Culture culture)
        {
            // The format string is read with the resource class culture, while the inserted
            // singular title uses the given culture and title case.
            return OurResources.NewDocumentTitle.FormatInvariant(GetSingularTitle(culture, DocumentTitleCase.Title));
        }

        /// <summary>
        /// Set app family so we can get it get it directly from the resource instead of a parameter in generated methods.
        /// </summary>
        /// <param name="applicationFamily"></param>
        public void SetApplicationFamily(ApplicationFamily applicationFamily)
        {
            // Changing the family afterwards changes which resource keys every later title lookup
            // builds; there is no way to clear it back to null.
            m_applicationFamily = applicationFamily;
        }

        /// <inheritdoc />
        protected override DocumentKindManager CreateManagerCore(DocumentManager documentManager)
        {
            // Each call invokes the delegate again, so repeated calls yield separate managers
            // unless the delegate itself reuses one.
            return m_fnCreateManager(documentManager);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the key as Name, count, "Title", an optional "_LowerCase" suffix and an optional
        /// family suffix, e.g. "SermonPluralTitle_LowerCase" when no family is set. A missing key
        /// makes this return null.
        /// </summary>
        private string GetTitle(Culture culture, DocumentTitleCase intent, bool isSingular)
        {
            var countString = isSingular ? "Singular" : "Plural";
            // Every intent other than Title selects the lower-case variant.
            var intentString = intent == DocumentTitleCase.Title ? "" : "_LowerCase";
            // The family suffix uses the enum's ToString name, so renaming an enum member changes
            // the resource key.
            var familyString = m_applicationFamily == null ? "" : $"_{m_applicationFamily}";

            return OurResources.ResourceManager.GetString(FormattableString.Invariant($"{Name}{countString}Title{intentString}{familyString}"), culture.ResourceCultureInfo);
        }

        #endregion

        #region Fields

        private ApplicationFamily? m_applicationFamily;
        private readonly Func<DocumentManager, DocumentKindManager> m_fnCreateManager;

        #endregion
    }
}
