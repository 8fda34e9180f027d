using System;
using System.Collections.ObjectModel;
using Torbevex.GuidedLearningApi.v1;

namespace Sytato.DigitalLibrary.GuidedLearning
{
    /// <summary>
    /// The result of getting templates from the Guided Learning API.
    /// </summary>
    public sealed class GuidedLearningGetTemplatesResult
    {
        /// <summary>
        /// Creates a new instance of <see cref="GuidedLearningGetTemplatesResult"/>.
        /// </summary>
        /// <param name="templates">Templates from the database.</param>
        public GuidedLearningGetTemplatesResult(
            ReadOnlyCollection<GuidedLearningTemplateDto> templates,
            string etag
        )
        {
            // Templates may not be null, so callers can read Templates without checking; etag is
            // not checked and may be null.
            if (templates == null)
            {
                throw new ArgumentNullException(nameof(templates));
            }

            m_templates = templates;
            // Kept alongside the templates so a caller can pass it back later and tell whether the
            // set has changed.
            m_etag = etag;
        }

        /// <summary>
        /// Templates from the database.
        /// </summary>
        public ReadOnlyCollection<GuidedLearningTemplateDto> Templates => m_templates;

        /// <summary>
        /// The version tag returned with the templates, stored exactly as passed in.
        /// </summary>
        public string ETag => m_etag;


        private readonly ReadOnlyCollection<GuidedLearningTemplateDto> m_templates;

        private readonly string m_etag;
    }
}
