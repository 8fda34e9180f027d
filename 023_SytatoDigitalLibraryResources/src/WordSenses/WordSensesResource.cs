/*
 * Exposes a word-senses resource by forwarding every lookup to a WordSensesResourceCore that it
 * holds and never replaces. Each public query first checks its arguments, then opens a
 * KeepAliveScope on this instance and calls the matching core method inside it. The scope is
 * disposed when the core call returns, after the result has been taken. Baggage streams are the
 * exception: they are read after the call ends, so they are wrapped with KeepAliveStream instead
 * of a scope. The search and traversal methods also pass a caller-supplied IWorkState and an
 * optional limit straight through to the core.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using JetBrains.Annotations;

using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.IO;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.WordSenses
{
    /// <summary>
    /// Thin facade over WordSensesResourceCore. Queries here validate their arguments and manage
    /// keep-alive scopes, but leave lookup, filtering and limiting to the core.
    /// </summary>
    public sealed class WordSensesResource : StandardResource
    {
        public override string ResourceId
        {
            get
            {
                // The scope wraps even this simple read, so every access to the core happens while
                // a KeepAliveScope on this instance is open.
                using (var loan = new KeepAliveScope(this))
                    return this.m_core.ResourceId;
            }
        }

        public override string Version
        {
            get
            {
                using (var loan = new KeepAliveScope(this))
                    return this.m_core.ResourceVersion;
            }
        }

        /// <summary>
        /// The stream is used after this method returns, so a using scope would already be closed
        /// by then. KeepAliveStream.Wrap instead ties this instance to the stream that the caller
        /// receives.
        /// </summary>
        protected override Stream OpenBaggageCore(string strPath)
        {
            return KeepAliveStream.Wrap(this.m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (var loan = new KeepAliveScope(this))
                return this.m_core.GetResourceMetadata();
        }

        protected override Byte[] GetCoverImage()
        {
            // The core's GetResourceDocumentXml and GetBaggageStream are passed as delegates, not
            // as their results, so the static helper decides what to fetch. They are invoked while
            // the scope is open only if the helper calls them before it returns.
            using (var loan = new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(this.m_core.GetResourceDocumentXml, this.m_core.GetBaggageStream);
        }

        /// <summary>
        /// May return null, as the CanBeNull annotation allows; callers must handle that result
        /// rather than expect an exception for an unknown reference.
        /// </summary>
        [CanBeNull]
        public WordSense GetWordSense([NotNull] WordSenseReference sense)
        {
            // Argument checks run before the scope is opened, so invalid input throws without
            // touching the core.
            if (sense == null)
                throw new ArgumentNullException("sense");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetWordSense(sense);
        }

        /// <summary>
        /// The limit parameter is forwarded unchanged. A null limit means no cap is set at this
        /// layer, and any bounding is left to the core.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseReference> FindSensesByLemma([NotNull] LemmaReference reference, [NotNull] IWorkState state, Int32? limit = null)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.FindSensesByLemma(reference, state, limit);
        }

        [NotNull]
        public ReadOnlyCollection<WordSenseReference> FindSensesByConcept([NotNull] BibleKnowledgebaseReference conceptReference, [NotNull] IWorkState state, Int32? limit = null)
        {
            if (conceptReference == null)
                throw new ArgumentNullException("conceptReference");
            if (state == null)
                throw new ArgumentNullException("state");
            // BibleKnowledgebaseReference covers more than one kind, so it is checked here. For
            // example, passing an Entity reference throws ArgumentException with "Expected kind
            // Concept but was Entity".
            if (conceptReference.Kind != BibleKnowledgebaseKind.Concept)
                throw new ArgumentException("Expected kind Concept but was {0}".FormatInvariant(conceptReference.Kind));

            using (var loan = new KeepAliveScope(this))
                return this.Core.FindSensesByConcept(conceptReference, state, limit);
        }

        /// <summary>
        /// Accepts only Entity-kind references and forwards them to the core's FindSensesByEntity.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseReference> FindSensesByBkThing([NotNull] BibleKnowledgebaseReference thingReference, [NotNull] IWorkState state, Int32? limit = null)
        {
            if (thingReference == null)
                throw new ArgumentNullException("thingReference");
            if (state == null)
                throw new ArgumentNullException("state");
            // Mirrors the check in FindSensesByConcept but requires Entity. A Concept reference is
            // rejected with an ArgumentException naming its kind.
            if (thingReference.Kind != BibleKnowledgebaseKind.Entity)
                throw new ArgumentException("Expected kind Entity but was {0}".FormatInvariant(thingReference.Kind));

            using (var loan = new KeepAliveScope(this))
                return this.Core.FindSensesByEntity(thingReference, state, limit);
        }

        /// <summary>
        /// Only the sequence reference is null-checked. The sequence is handed to the core without
        /// being enumerated here, so its elements are not validated at this layer.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseOccurrence> FindSenseOccurrences([NotNull] IEnumerable<WordNumberReference> wordNumbers, [NotNull] IWorkState state, Int32? limit = null)
        {
            if (wordNumbers == null)
                throw new ArgumentNullException("wordNumbers");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.FindSenseOccurrences(wordNumbers, state, limit);
        }

        /// <summary>
        /// An empty label passes the null check and reaches the core as is.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseReference> FindSensesByLabel([NotNull] String label, [NotNull] IWorkState state, Int32? limit = null)
        {
            if (label == null)
                throw new ArgumentNullException("label");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.FindSensesByLabel(label, state, limit);
        }

        /// <summary>
        /// Takes no limit, unlike the search methods. The public name differs from the core's
        /// GetSenseOccurrences, which it calls.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseLemmaOccurrence> GetSenseOccurrencesGroupedByLemma([NotNull] WordSenseReference sense, [NotNull] IWorkState state)
        {
            if (sense == null)
                throw new ArgumentNullException("sense");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetSenseOccurrences(sense, state);
        }

        /// <summary>
        /// Returns nested collections. depthLimit defaults to 2 and is forwarded as given, so an
        /// explicit null reaches the core as null rather than 2.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ReadOnlyCollection<WordSenseReference>> GetParentTypeSenses([NotNull] WordSenseReference sense, [NotNull] IWorkState state, Int32? depthLimit = 2)
        {
            if (sense == null)
                throw new ArgumentNullException("sense");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetParentTypeSenses(sense, state, depthLimit);
        }

        /// <summary>
        /// Takes no depth or count limit and forwards the sense and state directly to the core.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseReference> GetChildTypeSenses([NotNull] WordSenseReference sense, [NotNull] IWorkState state)
        {
            if (sense == null)
                throw new ArgumentNullException("sense");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetChildTypeSenses(sense, state);
        }

        /// <summary>
        /// Uses the same nested shape and the same default depthLimit of 2 as GetParentTypeSenses,
        /// but queries containment instead of type.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<ReadOnlyCollection<WordSenseReference>> GetContainingSenses([NotNull] WordSenseReference sense, [NotNull] IWorkState state, Int32? depthLimit = 2)
        {
            if (sense == null)
                throw new ArgumentNullException("sense");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetContainingSenses(sense, state, depthLimit);
        }

        /// <summary>
        /// Counterpart to GetContainingSenses. Returns a flat collection and takes no depth limit.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseReference> GetContainedSenses([NotNull] WordSenseReference sense, [NotNull] IWorkState state)
        {
            if (sense == null)
                throw new ArgumentNullException("sense");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetContainedSenses(sense, state);
        }

        /// <summary>
        /// Performs only the shared null checks and then forwards the sense and state to the core.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseReference> GetOppositeOfSenses([NotNull] WordSenseReference sense, [NotNull] IWorkState state)
        {
            if (sense == null)
                throw new ArgumentNullException("sense");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetOppositeOfSenses(sense, state);
        }

        /// <summary>
        /// Autocomplete input is passed through without trimming or length checks. An empty string
        /// passes the null check and reaches the core.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<WordSenseMatchResult> GetAutocompleteSuggestions([NotNull] String enteredText, [NotNull] IWorkState state, Int32? limit = null)
        {
            if (enteredText == null)
                throw new ArgumentNullException("enteredText");
            if (state == null)
                throw new ArgumentNullException("state");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetAutocompleteSuggestions(enteredText, state, limit);
        }

        /// <summary>
        /// Takes an enum value and a flag, so no argument checks are done here. shortForm is passed
        /// to the core, which chooses the string.
        /// </summary>
        public String GetPartOfSpeechString(WordSensePartOfSpeechKind kind, Boolean shortForm)
        {
            using (var loan = new KeepAliveScope(this))
                return this.Core.GetPartOfSpeechString(kind, shortForm);
        }

        /// <summary>
        /// Unlike the search methods, this takes no IWorkState or limit. The call runs to
        /// completion under the scope.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetConceptsRelatedToSense([NotNull] WordSenseReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetConceptsRelatedToSense(reference);
        }

        /// <summary>
        /// The inherited variant calls a separate core method, GetInheritedConceptsRelatedToSense,
        /// and adds no merging with GetConceptsRelatedToSense at this layer.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetInheritedConceptsRelatedToSense([NotNull] WordSenseReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetInheritedConceptsRelatedToSense(reference);
        }

        /// <summary>
        /// Entity counterpart of GetConceptsRelatedToSense, with the same null check and scope.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetEntitiesRelatedToSense([NotNull] WordSenseReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetEntitiesRelatedToSense(reference);
        }

        /// <summary>
        /// Entity counterpart of GetInheritedConceptsRelatedToSense, forwarded unchanged.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<BibleKnowledgebaseReference> GetInheritedEntitiesRelatedToSense([NotNull] WordSenseReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetInheritedEntitiesRelatedToSense(reference);
        }

        /// <summary>
        /// Returns an ILookup keyed by relationship kind. Indexing it with a kind that has no
        /// entries gives an empty sequence, not an exception.
        /// </summary>
        [NotNull]
        public ILookup<WordSenseHasRelationshipKind, WordSenseReference> GetSenseRelationships([NotNull] WordSenseReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            using (var loan = new KeepAliveScope(this))
                return this.Core.GetSenseRelationships(reference);
        }

        /// <summary>
        /// Internal, so only code in this assembly can create the resource. The core is stored
        /// without a null check, and later calls depend on it being set.
        /// </summary>
        internal WordSensesResource(WordSensesResourceCore core)
        {
            this.m_core = core;
        }

        /// <summary>
        /// Returns the same field as m_core. Some members use this property and others use the
        /// field directly, with no difference in behaviour.
        /// </summary>
        private WordSensesResourceCore Core
        {
            get { return this.m_core; }
        }

        /// <summary>
        /// Readonly, so the core cannot be swapped after construction. Every member reads this same
        /// instance.
        /// </summary>
        private readonly WordSensesResourceCore m_core;
    }
}
