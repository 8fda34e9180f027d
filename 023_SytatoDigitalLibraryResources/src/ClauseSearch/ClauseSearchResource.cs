/*
 * Exposes a clause-search resource by forwarding its members to one ClauseSearchResourceCore that
 * is given at construction and never replaced. Most members open a KeepAliveScope on this wrapper
 * for the length of the forwarded call. Public methods reject null reference arguments before they
 * open that scope. Baggage streams are tied to this object through KeepAliveStream, because they
 * are read after the opening method has returned. The identity, version, metadata and cover image
 * all come from the same core.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Sytato.DataTypes;
using System.IO;
using System.Xml.Schema;
using JetBrains.Annotations;
using Sytato.DataTypes.Morph;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
    public sealed class ClauseSearchResource : StandardResource
    {
        /// <summary>
        /// Only the constructor assigns this, and every forwarding member reads it, directly or
        /// through Core; nothing checks it for null, so with a null core those members throw on
        /// first use.
        /// </summary>
        private readonly ClauseSearchResourceCore m_core;

        #region Librarian api

        public string AssociatedResourceId
        {
            [NotNull]
            get { using (new KeepAliveScope(this)) return Core.AssociatedResourceId; }
        }

        public MorphDataType MorphDataType
        {
            [NotNull]
            get { using (new KeepAliveScope(this)) return Core.MorphDataType; }
        }

        [NotNull]
        public ReadOnlyCollection<ClauseSearchField> GetAvailableFields()
        {
            using (new KeepAliveScope(this))
                return Core.GetAvailableFields();
        }

        [NotNull]
        public ISet<T> FilterForValidReferences<T>(ClauseSearchFieldKind fieldKind, [NotNull] IEnumerable<T> references, [NotNull] IWorkState state)
            where T : DataTypeReference
        {
            // These checks run before the scope is opened and the core is reached; fieldKind is an
            // enum and goes on unchecked.
            if (references == null) throw new ArgumentNullException("references");
            if (state == null) throw new ArgumentNullException("state");
            using (new KeepAliveScope(this))
                return Core.FilterForValidReferences(fieldKind, references, state);
        }

        [NotNull]
        public ReadOnlyCollection<string> GetAutocompleteSuggestions(ClauseSearchFieldKind fieldKind, [NotNull] string enteredText, [NotNull] IWorkState state, int? resultLimit = null)
        {
            if (enteredText == null) throw new ArgumentNullException("enteredText");
            if (state == null) throw new ArgumentNullException("state");
            // A null resultLimit, the default, is passed through unchanged; what it means is left
            // to the core.
            using (new KeepAliveScope(this))
                return Core.GetAutocompleteSuggestions(fieldKind, enteredText, state, resultLimit);
        }

        [NotNull]
        public ReadOnlyCollection<ClauseSearchResult> Search([NotNull] IEnumerable<ClauseSearchQueryNode> query, [NotNull] IWorkState state)
        {
            if (query == null) throw new ArgumentNullException("query");
            if (state == null) throw new ArgumentNullException("state");
            using (new KeepAliveScope(this))
                return Core.Search(query, state);
        }

        /// <summary>
        /// Uses the same query shape and null checks as Search and differs only in which core
        /// method runs and in the result type.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ClauseSearchAnalysisResult> AnalysisSearch([NotNull] IEnumerable<ClauseSearchQueryNode> query, [NotNull] IWorkState state)
        {
            if (query == null) throw new ArgumentNullException("query");
            if (state == null) throw new ArgumentNullException("state");
            using (new KeepAliveScope(this))
                return Core.AnalysisSearch(query, state);
        }

        #endregion

        #region Public internal api
        
        internal LazyObject<ReadOnlyCollection<MorphReference>> AllMorphs
        {
            get { using (new KeepAliveScope(this)) return Core.AllMorphs; }
        }

        internal Dictionary<ClauseSearchFieldKind, bool> SupportedSearchFields
        {
            get { using (new KeepAliveScope(this)) return Core.SupportedSearchFields; }
        }

        #endregion

        #region StandardResource members

        public override string ResourceId
        {
            get { using (new KeepAliveScope(this)) return m_core.ResourceId; }
        }

        public override string Version
        {
            get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; }
        }

        protected override Stream OpenBaggageCore(string strPath)
        {
            // A scope would end when this method returns, while the caller still reads the stream,
            // so the wrapper returned here carries the reference to this object instead.
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
                return m_core.GetResourceMetadata();
        }

        protected override byte[] GetCoverImage()
        {
            // The core's document and baggage readers are passed as method groups, so the helper
            // reads through the core directly and not through OpenBaggageCore.
            using (new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
        }
        
        #endregion

        #region Constructor and private stuff

        /// <summary>
        /// Only code in this assembly can create the wrapper, and it stores the given core as is.
        /// </summary>
        internal ClauseSearchResource(ClauseSearchResourceCore core)
        {
            m_core = core;
        }

        /// <summary>
        /// Returns m_core unchanged, so the Librarian members that use this and the overrides that
        /// read m_core reach the same object.
        /// </summary>
        private ClauseSearchResourceCore Core
        {
            get { return m_core; }
        }

        #endregion
    }
}
