/*
 * Public resource object that forwards each member to a StudyTemplateResourceCore. Each forwarded
 * call runs inside a KeepAliveScope on this shim.
 */
using System.IO;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
    public sealed class StudyTemplateResource : StandardResource
    {
        private readonly StudyTemplateResourceCore m_core;

        public StudyTemplate GetStudyTemplate()
        {
            using (new KeepAliveScope(this))
                return Core.GetStudyTemplate();
        }

        public override string ResourceId { get { using (new KeepAliveScope(this)) return m_core.ResourceId; } }

        public override string Version { get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; } }

        protected override Stream OpenBaggageCore(string strPath)
        {
            // A scope would end when this method returns, but the caller reads the stream later.
            // So the stream itself is wrapped together with this shim.
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
                return m_core.GetResourceMetadata();
        }

        protected override byte[] GetCoverImage()
        {
            // Passes the core's methods as delegates, letting the shared cover-image code read the
            // resource document and its baggage.
            using (new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
        }

        /// <summary>
        /// Called by the core's CreateShim; m_core is never replaced after this.
        /// </summary>
        internal StudyTemplateResource(StudyTemplateResourceCore core)
        {
            m_core = core;
        }

        private StudyTemplateResourceCore Core { get { return m_core; } }
    }
}
