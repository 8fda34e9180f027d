/*
 * Exposes a reverse-interlinear resource by forwarding each member to one
 * ReverseInterlinearResourceCore, which is supplied through the internal constructor and never
 * replaced. Apart from the constructor, the Core accessor and the baggage opener, every member
 * makes its core call inside a KeepAliveScope built on this instance, so the scope spans exactly
 * that call. Baggage streams are handed back wrapped by KeepAliveStream.Wrap together with this
 * instance instead, because their use continues after the method returns. Results come straight
 * from the core without conversion, so behaviour on null, empty or out-of-range arguments is
 * whatever the core does.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
    /// <summary>
    /// Sealed public wrapper that implements both the StandardResource overrides and
    /// IReverseInterlinear on top of the same core object.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class ReverseInterlinearResource : StandardResource, IReverseInterlinear
    {
        /// <summary>
        /// Sole data source for the instance. It is readonly and is set only by the constructor, so
        /// every member below reads the same core.
        /// </summary>
        private readonly ReverseInterlinearResourceCore m_core;

        /// <summary>
        /// The return expression is evaluated first, then the using block disposes the scope, and
        /// only then does the value leave the getter. The core read therefore happens entirely
        /// while the scope is open.
        /// </summary>
        public override string ResourceId
        {
            get
            {
                using (new KeepAliveScope(this))
                {
                    return m_core.ResourceId;
                }
            }
        }

        /// <summary>
        /// Maps the base class's Version to the core's ResourceVersion property; the name differs
        /// but the value is passed through unchanged.
        /// </summary>
        public override string Version
        {
            get
            {
                using (new KeepAliveScope(this))
                {
                    return m_core.ResourceVersion;
                }
            }
        }

        /// <summary>
        /// A using scope here would be disposed at return, before the caller reads anything from
        /// the stream. Wrapping the core's stream with this instance ties the two together for as
        /// long as the stream object is in use.
        /// </summary>
        protected override Stream OpenBaggageCore(string strPath) => KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
            {
                return m_core.GetResourceMetadata();
            }
        }

        /// <summary>
        /// The method groups bind the core's GetResourceDocumentXml and GetBaggageStream as
        /// delegates for the shared static helper. Any baggage the helper reads comes from the core
        /// directly rather than through OpenBaggageCore, so it is not wrapped. The scope covers the
        /// whole helper call.
        /// </summary>
        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this))
            {
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
            }
        }

        /// <summary>
        /// Only code in the same assembly can construct the wrapper. The core it passes is stored
        /// as is and becomes the backing object for the instance's whole lifetime.
        /// </summary>
        internal ReverseInterlinearResource(ReverseInterlinearResourceCore core) => m_core = core;

        /// <summary>
        /// Alias for m_core. Members above read the field and members below read this property, but
        /// both refer to the same object.
        /// </summary>
        private ReverseInterlinearResourceCore Core => m_core;

        public LanguageName TranslationLanguage
        {
            get
            {
                using (new KeepAliveScope(this))
                {
                    return Core.TranslationLanguage;
                }
            }
        }

        public ReadOnlyCollection<LanguageName> OriginalLanguages
        {
            get
            {
                using (new KeepAliveScope(this))
                {
                    return Core.OriginalLanguages;
                }
            }
        }

        public DataType DataType
        {
            get
            {
                using (new KeepAliveScope(this))
                {
                    return Core.DataType;
                }
            }
        }

        public bool SupportsWordNumberQueries
        {
            get
            {
                using (new KeepAliveScope(this))
                {
                    return Core.SupportsWordNumberQueries;
                }
            }
        }

        /// <summary>
        /// The reference is forwarded untouched, and the count is whatever the core reports for it.
        /// </summary>
        public int GetTranslationWordCount(DataTypeReference reference)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTranslationWordCount(reference);
            }
        }

        /// <summary>
        /// The state and prefix go to the core unchanged; no filtering of terms happens in this
        /// wrapper.
        /// </summary>
        public ReadOnlyCollection<string> GetTranslationTerms(IWorkState state, string strPrefix)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTranslationTerms(state, strPrefix);
            }
        }

        public DataTypeReference GetVerseReferenceForWordNumber(DataTypeReference wordNumber)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetVerseReferenceForWordNumber(wordNumber);
            }
        }

        public ReadOnlyCollection<ReverseInterlinearJoinedTranslationResult> GetJoinedTranslationsForLemma(IWorkState state, LemmaReference lemmaReference)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetJoinedTranslationsForLemma(state, lemmaReference);
            }
        }

        public ReadOnlyCollection<ReverseInterlinearJoinedLemmaResult> GetJoinedLemmasForTranslation(IWorkState state, string strTranslationWord)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetJoinedLemmasForTranslation(state, strTranslationWord);
            }
        }

        public ReadOnlyCollection<ReverseInterlinearLemmaResult> GetLemmasForTranslation(IWorkState state, string strTranslationWord)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetLemmasForTranslation(state, strTranslationWord);
            }
        }

        public ReadOnlyCollection<ReverseInterlinearFormResult> GetJoinedFormsForTranslation(IWorkState state, string strTranslationWord)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetJoinedFormsForTranslation(state, strTranslationWord);
            }
        }

        /// <summary>
        /// Two overloads locate a word: this one by document position, the next by reference, word
        /// text and occurrence number. Each forwards to the core overload with identical parameter
        /// types.
        /// </summary>
        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignmentForWord(IWorkState state, int nTranslationDocumentPosition)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignmentForWord(state, nTranslationDocumentPosition);
            }
        }

        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignmentForWord(IWorkState state, DataTypeReference reference, string strWord, int nOccurrence)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignmentForWord(state, reference, strWord, nOccurrence);
            }
        }

        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, DataTypeReference reference)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignment(state, reference);
            }
        }

        /// <summary>
        /// The GetTextAlignment overloads take a reference, a reference plus word and occurrence, a
        /// single position, a start and end position pair, a text range or word numbers. Each maps
        /// one to one onto the core overload with the same signature.
        /// </summary>
        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, DataTypeReference reference, string strWord, int nOccurrence)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignment(state, reference, strWord, nOccurrence);
            }
        }

        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, int nTranslationDocumentPosition)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignment(state, nTranslationDocumentPosition);
            }
        }

        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, int nStartDocumentPosition, int nEndDocumentPosition)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignment(state, nStartDocumentPosition, nEndDocumentPosition);
            }
        }

        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, ResourceTextRange range)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignment(state, range);
            }
        }

        /// <summary>
        /// The sequence is handed to the core as given, not copied here. Any enumeration the core
        /// performs during this call therefore happens inside the scope.
        /// </summary>
        public ReadOnlyCollection<TextAlignmentColumnBase> GetTextAlignment(IWorkState state, IEnumerable<WordNumberReference> wordnumbers)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextAlignment(state, wordnumbers);
            }
        }

        public ReadOnlyCollection<DataTypeReference> GetReferenceSupersets()
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetReferenceSupersets();
            }
        }

        public ReadOnlyCollection<DataTypeReference> GetMissingReferences()
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetMissingReferences();
            }
        }

        public string GetAssociatedResourceId()
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetAssociatedResourceId();
            }
        }

        public string GetSourceTextResourceId()
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetSourceTextResourceId();
            }
        }

        public string GetAnalysisForLanguage(LanguageName lang)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetAnalysisForLanguage(lang);
            }
        }

        public bool ContainsDataForReference(DataTypeReference reference)
        {
            using (new KeepAliveScope(this))
            {
                return Core.ContainsDataForReference(reference);
            }
        }

        /// <summary>
        /// The provider is created by the core while the scope is open. The scope ends at return,
        /// so the caller's later use of the provider is not covered by it.
        /// </summary>
        public ReverseInterlinearResourceIndexDataProvider CreateIndexDataProvider()
        {
            using (new KeepAliveScope(this))
            {
                return Core.CreateIndexDataProvider();
            }
        }

        public ReadOnlyCollection<BibleReference> GetIntersectingReferences(IWorkState state, BibleReference reference)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetIntersectingReferences(state, reference);
            }
        }

        public ReadOnlyCollection<DataType> GetLineDataTypes()
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetLineDataTypes();
            }
        }

        public DataTypeReference GetReferenceForDocumentPosition(int nDocumentPosition)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetReferenceForDocumentPosition(nDocumentPosition);
            }
        }

        public ReadOnlyCollection<WordNumberReference> GetWordNumbersIntersectingTextRange(ResourceTextRange textRange)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetWordNumbersIntersectingTextRange(textRange);
            }
        }

        /// <summary>
        /// Both the associated resource and the word number pass straight through. The wrapper adds
        /// nothing beyond the scope around the core call.
        /// </summary>
        public ReadOnlyCollection<ResourceTextRange> GetTextRangesForWordNumber(Resource associatedResource, DataTypeReference wordNumber)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextRangesForWordNumber(associatedResource, wordNumber);
            }
        }

        /// <summary>
        /// Returns a nested collection computed by the core from the same kind of inputs as the
        /// single-word overload above.
        /// </summary>
        public ReadOnlyCollection<ReadOnlyCollection<ResourceTextRange>> GetTextRangesForWordNumbers(Resource associatedResource, IEnumerable<DataTypeReference> wordNumbers)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetTextRangesForWordNumbers(associatedResource, wordNumbers);
            }
        }

        /// <summary>
        /// Like the two methods above, this takes an associated resource and passes it through; it
        /// forwards the enumerable unchanged and returns the core's ResourcePosition.
        /// </summary>
        public ResourcePosition GetFirstPositionForWordNumbers(Resource associatedResource, IEnumerable<DataTypeReference> wordNumbers)
        {
            using (new KeepAliveScope(this))
            {
                return Core.GetFirstPositionForWordNumbers(associatedResource, wordNumbers);
            }
        }
    }
}
