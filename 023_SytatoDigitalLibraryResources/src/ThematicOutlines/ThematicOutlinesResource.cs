/*
 * A public thematic outlines resource that checks arguments and then forwards each query to the
 * ThematicOutlinesResourceCore it receives at construction. Calls that reach the core run inside a
 * KeepAliveScope on this resource. Baggage streams are instead wrapped by KeepAliveStream.Wrap
 * together with this resource, since they are returned to the caller. Query methods pass their
 * IWorkState to the core unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ThematicOutlines
{
    public sealed class ThematicOutlinesResource : StandardResource
    {
        public ThematicOutlineDetail GetOutlineDetail(BibleKnowledgebaseReference outlineId)
        {
            if (outlineId == null)
            {
                throw new ArgumentNullException("outlineId");
            }
            // Only knowledgebase references of the thematic outline kind are accepted, and the
            // error message includes the reference's value.
            if (outlineId.Kind != BibleKnowledgebaseKind.ThematicOutline)
            {
                throw new ArgumentException(
                    StringUtility.FormatInvariant("'{0}' is not a thematic outline reference.", outlineId.Value),
                    "outlineId");
            }

            using (new KeepAliveScope(this))
                return Core.GetOutlineDetail(outlineId);
        }

        public ReadOnlyCollection<ThematicOutlineInfo> GetOutlinesForPreachingTheme(BibleKnowledgebaseReference preachingTheme, IWorkState state)
        {
            if (preachingTheme == null)
            {
                throw new ArgumentNullException("preachingTheme");
            }
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            using (new KeepAliveScope(this))
                return Core.GetOutlinesForPreachingTheme(preachingTheme, state);
        }
        
        public ReadOnlyCollection<ThematicOutlineInfo> GetOutlinesForReference(BibleReference reference, IWorkState state)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }
            // Only references whose data type is exactly CommonDataTypes.Bible pass this check, so
            // subtypes are rejected.
            if (reference.DataType != CommonDataTypes.Bible)
            {
                throw new ArgumentException("Reference may not be a Bible subtype.", "reference");
            }

            using (new KeepAliveScope(this))
                return Core.GetOutlinesForReference(reference, state);
        }
		public ReadOnlyCollection<ThematicOutlineMatchInfo> GetOutlinesMatchingKeyword(string word, IWorkState state)
		{
            // Only null is rejected, so an empty word is passed on to the core.
            if (word == null)
            {
                throw new ArgumentNullException("word");
            }
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            using (new KeepAliveScope(this))
                return Core.GetOutlinesMatchingKeyword(word, state);
		}

		public override string ResourceId
        {
            get { using (new KeepAliveScope(this)) return m_core.ResourceId; }
        }
        public override string Version
        {
            get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; }
        }
        
        /// <summary>
        /// No KeepAliveScope is used here. The core's stream is wrapped together with this resource
        /// by KeepAliveStream.Wrap, because the stream outlives this call.
        /// </summary>
        protected override Stream OpenBaggageCore(string strPath)
        {
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }
        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
                return m_core.GetResourceMetadata();
        }
        /// <summary>
        /// The image is built from the core's resource document XML and baggage streams, and the
        /// two core methods are passed as delegates.
        /// </summary>
        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
        }

        /// <summary>
        /// The core is stored without a null check.
        /// </summary>
        internal ThematicOutlinesResource(ThematicOutlinesResourceCore core)
        {
            m_core = core;
        }

        /// <summary>
        /// Reads the same field as m_core, which some members use directly.
        /// </summary>
        private ThematicOutlinesResourceCore Core
        {
            get { return m_core; }
        }
        
        readonly ThematicOutlinesResourceCore m_core;
    }
}
