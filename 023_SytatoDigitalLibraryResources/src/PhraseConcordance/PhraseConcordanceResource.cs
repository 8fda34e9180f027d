/*
 * Public phrase concordance API that checks arguments and forwards every query to a single
 * PhraseConcordanceResourceCore. Each core call runs inside a KeepAliveScope on this instance.
 * OpenBaggageCore returns a stream that is read after the method returns, so it ties the stream to
 * this instance with KeepAliveStream.Wrap instead of a scope. Cover images come from
 * Ldls3XmlMetadataResource using two core methods passed as delegates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    /// <summary>
    /// This class provides mechanisms for retrieving info about phrases contained in the 
    /// Phrase Concordance resource.
    /// </summary>
    public sealed class PhraseConcordanceResource : StandardResource
    {
        /// <summary>
        /// Set only by the internal constructor and read both directly and through the Core
        /// property.
        /// </summary>
        private readonly PhraseConcordanceResourceCore m_core;

        /// <summary>
        /// Gets information about a specific phrase.
        /// </summary>
        [CanBeNull]
        public PhraseConcordancePhraseDetail GetPhrase([NotNull] string phraseId)
        {
            // Argument checks run before the keep-alive scope is entered, so a null id throws
            // without touching the core.
            if (phraseId == null)
                throw new ArgumentNullException("phraseId");

            using (new KeepAliveScope(this))
            {
                // May return null, as the CanBeNull annotation allows.
                return Core.GetPhrase(phraseId);
            }
        }

        /// <summary>
        /// Returns phrases containing the specified word.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<PhraseConcordancePhraseMatchDetail> GetPhrasesContainingWord([NotNull] string word,
                                                                                               [NotNull] IWorkState state)
        {
            if (word == null)
                throw new ArgumentNullException("word");
            if (state == null)
                throw new ArgumentNullException("state");

            using (new KeepAliveScope(this))
            {
                // The work state is passed through untouched; only null is rejected here.
                return Core.GetPhrasesContainingWord(word, state);
            }
        }

        /// <summary>
        /// Returns phrases with the given lemma, checking both arguments before the core is
        /// queried.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<PhraseConcordancePhraseMatchDetail> GetPhrasesWithLemma(
            [NotNull] LemmaReference lemmaReference, [NotNull] IWorkState state)
        {
            if (lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");
            if (state == null)
                throw new ArgumentNullException("state");

            using (new KeepAliveScope(this))
            {
                return Core.GetPhrasesWithLemma(lemmaReference, state);
            }
        }

        /// <summary>
        /// Returns a list of phrase concordance items containing the specified word numbers.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<PhraseConcordancePhraseInfo> GetPhrasesContainingWordNumbers(
            [NotNull] IEnumerable<DataTypeReference> wordNumbers, [NotNull] IWorkState state)
        {
            if (wordNumbers == null)
                throw new ArgumentNullException("wordNumbers");
            if (state == null)
                throw new ArgumentNullException("state");

            using (new KeepAliveScope(this))
            {
                // The word numbers are handed to the core without being enumerated here, so a lazy
                // sequence is first evaluated inside the scope.
                return Core.GetPhrasesContainingWordNumbers(wordNumbers, state);
            }
        }

        /// <summary>
        /// Gets occurrences for a specific phrase in the specified original language.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<PhraseConcordancePhraseOccurrences> GetPhraseOccurrencesForOriginalLanguage(
            [NotNull] string phraseId, LanguageName originalLanguage)
        {
            // originalLanguage is passed on unchecked; only phraseId is null-checked.
            if (phraseId == null)
                throw new ArgumentNullException("phraseId");

            using (new KeepAliveScope(this))
            {
                return Core.GetPhraseOccurrencesForOriginalLanguage(phraseId, originalLanguage);
            }
        }

        /// <summary>
        /// Gets all labels pertaining to certain phrase.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<PhraseConcordanceLabel> GetAllLabels([NotNull] string phraseId)
        {
            if (phraseId == null)
                throw new ArgumentNullException("phraseId");

            using (new KeepAliveScope(this))
            {
                return Core.GetAllLabels(phraseId);
            }
        }

        /// <summary>
        /// Returns concept references related to a phrase, rejecting a null phrase id before the
        /// core lookup.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetConceptsRelatedToPhrase([NotNull] string phraseId)
        {
            if (phraseId == null)
                throw new ArgumentNullException("phraseId");

            using (new KeepAliveScope(this))
            {
                return Core.GetConceptsRelatedToPhrase(phraseId);
            }
        }

        /// <summary>
        /// Returns entity references related to a phrase, rejecting a null phrase id before the
        /// core lookup.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetEntitiesRelatedToPhrase([NotNull] string phraseId)
        {
            if (phraseId == null)
                throw new ArgumentNullException("phraseId");

            using (new KeepAliveScope(this))
            {
                return Core.GetEntitiesRelatedToPhrase(phraseId);
            }
        }


        #region StandardResource implementation

        public override string ResourceId
        {
            // Identity values come from the core rather than being cached on this instance.
            get { using (new KeepAliveScope(this)) { return m_core.ResourceId; } }
        }

        public override string Version
        {
            get { using (new KeepAliveScope(this)) { return m_core.ResourceVersion; } }
        }

        protected override Stream OpenBaggageCore(string strPath)
        {
            // No keep-alive scope is used here; the wrapped stream carries the reference to this
            // instance for as long as it is in use.
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this)) { return m_core.GetResourceMetadata(); }
        }

        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this))
            {
                // Both core methods are passed as delegates and invoked while the scope is still
                // open.
                return Ldls3XmlMetadataResource.GetCoverImage(
                    m_core.GetResourceDocumentXml,
                    m_core.GetBaggageStream);
            }
        }
        #endregion


        /// <summary>
        /// The core is stored without a null check; a null core fails on the first query.
        /// </summary>
        internal PhraseConcordanceResource(PhraseConcordanceResourceCore core)
        {
            m_core = core;
        }

        /// <summary>
        /// Returns the same instance as m_core.
        /// </summary>
        private PhraseConcordanceResourceCore Core
        {
            get { return m_core; }
        }
    }
}
