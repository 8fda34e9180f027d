namespace Sytato.DigitalLibrary.RichText
{
    using Sytato.DataTypes;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.Utility.Data;
    using Sytato.Utility.IfNotNull;
    using Sytato.Utility.Logging;
    using Sytato.Utility.Threading;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// This class is immutable and stores a reference to a style specification and meta-data about the style.
    /// </summary>
    [ObjectiveCVisible]
    public class CopyBibleVersesStyle
    {
        private readonly string m_strTitle;
        private readonly Guid m_guid;
        private readonly int? m_nOldId;
        private CopyBibleVersesFormat m_format;
        private readonly string m_strFormatSpecification;
        private readonly bool m_bIsReadOnly;

        /// <summary>
        /// Gets the title of this style.
        /// </summary>
        public string Title
        {
            get { return this.m_strTitle; }
        }

        /// <summary>
        /// Gets the specification that indicates what the formatting should be.
        /// </summary>
        public string FormatSpecification
        {
            get { return this.m_strFormatSpecification; }
        }

        public CopyBibleVersesFormat Format
        {
            // The parsed format is built on first use and cached, so a specification that fails to
            // parse throws from here, not from the constructor.
            get { return m_format ?? (m_format = CopyBibleVersesFormat.Parse(this.FormatSpecification)); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read-only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read-only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return this.m_bIsReadOnly; }
        }

        /// <summary>
        /// Gets the id of this style.
        /// </summary>
        public Guid Id
        {
            get { return this.m_guid; }
        }

        /// <summary>
        /// Gets the old id of this style.
        /// </summary>
        public int? OldId
        {
            get { return this.m_nOldId; }
        }

        /// <summary>
        /// Renders the formatted style into one or more RichTextElement objects.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> RenderRichText(IWorkState state, LibraryCatalog libcat, Resource resource,
            IEnumerable<DataTypeReference> references, string strCitationFormat, ResourceRichTextFontMappings fontMappings)
        {
            // The references sequence is enumerated more than once, so it must be repeatable;
            // links use the alternate resource id for URIs, not the resource's own id.
            return this.Format.RenderRichText(state, libcat, resource, references.ToList(), strCitationFormat, fontMappings,
                GetUriLinks(libcat.GetAlternateResourceIdForUri(resource.ResourceId), references.ToList()));
        }

        /// <summary>
        /// Returns one absolute URI per reference that yields a link; references for which no URI
        /// can be created are skipped, so the result may be shorter than the input and is empty for
        /// no references.
        /// </summary>
        public static List<string> GetUriLinks(string resourceId, List<DataTypeReference> references)
        {
            List<string> uriLinks = new List<string>();
            var lorvinixResUriData = new LorvinixResUriData {
                ResourceId = resourceId
            };
            foreach (DataTypeReference reference in references)
            {
                // One data object is reused for every reference, so only its Reference changes
                // between iterations.
                lorvinixResUriData.Reference = reference;
                Uri uri = LorvinixResUri.TryCreate(lorvinixResUriData).IfNotNull(x => x.Uri);
                if (uri != null)
                {
                    uriLinks.Add(uri.AbsoluteUri);
                }
            }
            return uriLinks;
        }

        /// <summary>
        /// Title and format specification must not be null; the format is not parsed here, so an
        /// invalid specification is accepted until Format is read.
        /// </summary>
        internal CopyBibleVersesStyle(Guid guid, int? nOldId, string strTitle, string strFormatSpecification,
            bool bIsReadOnly)
        {
            if (strTitle == null) { throw new ArgumentNullException("strTitle"); }
            if (strFormatSpecification == null) { throw new ArgumentNullException("strFormatSpecification"); }
            this.m_guid = guid;
            this.m_nOldId = nOldId;
            this.m_strTitle = strTitle;
            this.m_strFormatSpecification = strFormatSpecification;
            this.m_bIsReadOnly = bIsReadOnly;
        }
    }
}
