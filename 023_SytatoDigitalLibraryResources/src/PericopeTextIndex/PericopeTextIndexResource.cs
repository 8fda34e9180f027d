/*
 * Public face of a pericope text index resource. It forwards each call to the internal core object
 * it was given at construction. Most members run their forwarded call inside a KeepAliveScope on
 * this instance. Baggage streams are instead passed through KeepAliveStream.Wrap together with
 * this instance. FindWords validates its arguments here before handing them to the core's search.
 */
namespace Sytato.DigitalLibrary.Resources.PericopeTextIndex {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using Sytato.DataTypes;
    using Sytato.DigitalLibrary.Resources.Core;
    using Sytato.SearchEngine;
    using Sytato.Utility;

    public sealed class PericopeTextIndexResource : StandardResource {
        /// <summary>
        /// Rejects a null or empty word list and any operator other than And or Or, then returns
        /// the core's matches. An empty list throws ArgumentException rather than returning an
        /// empty result.
        /// </summary>
        public IList<Pericope> FindWords(IEnumerable<string> seqWords, BooleanOperator operatorCombine) {
            if (seqWords == null)
                throw new ArgumentNullException("seqWords");

            if (!seqWords.Any())
                throw new ArgumentException("seqWords must not be empty", "seqWords");

            if (operatorCombine != BooleanOperator.And && operatorCombine != BooleanOperator.Or)
                throw new ArgumentOutOfRangeException("operatorCombine");

            using (new KeepAliveScope(this)) {
                return Core.FindWords(seqWords, operatorCombine);
            }
        }

        public DataType DataType {
            get {
                using (new KeepAliveScope(this))
                    return Core.DataType;
            }
        }

        public LanguageName Language {
            get {
                using (new KeepAliveScope(this)) return Core.Language;
            }
        }

        public override string ResourceId {
            get {
                using (new KeepAliveScope(this)) return m_core.ResourceId;
            }
        }

        public override string Version {
            get {
                using (new KeepAliveScope(this)) return m_core.ResourceVersion;
            }
        }

        protected override Stream OpenBaggageCore(String strPath) {
            // The stream outlives this method, so a using scope would end before the caller reads
            // it; instead the stream is handed to KeepAliveStream.Wrap together with this
            // instance.
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata() {
            using (new KeepAliveScope(this)) return m_core.GetResourceMetadata();
        }

        protected override byte[] GetCoverImage() {
            using (new KeepAliveScope(this)) {
                // The cover image lookup receives the core's XML and baggage methods as delegates,
                // not their results, so it calls them only as it needs them.
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
            }
        }

        internal PericopeTextIndexResource(PericopeTextIndexResourceCore core) {
            m_core = core;
        }

        private PericopeTextIndexResourceCore Core {
            get { return m_core; }
        }

        private readonly PericopeTextIndexResourceCore m_core;
    }
}
