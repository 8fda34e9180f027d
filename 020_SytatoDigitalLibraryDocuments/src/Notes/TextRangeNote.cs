/*
 * A note that points at a span of text inside one library resource and keeps that span in two
 * forms: as a saved string and, once resolved, as a live text range. A note can be created with
 * the range already resolved, or deferred with only a resource manager; in the deferred case the
 * first read of TextRange opens the resource and parses the saved string. The effective reference,
 * the title and the generated user title are derived from the range, cached lazily, and rebuilt
 * together by SetTextRange. All mutable fields are guarded by one lock. The data-value members
 * decide whether the stored string should be rewritten because the resource version behind the
 * live range is newer.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    /// <summary>
    /// Note whose content is a text range in a single resource, identified by m_resourceId for its
    /// whole lifetime.
    /// </summary>
    public class TextRangeNote : Note
    {
        public static readonly string TextRangeProperty;
        public static readonly string EffectiveReferenceProperty;

        /// <summary>
        /// Number of words taken after the position when the range is empty, so the generated title
        /// is a short preview of the text that follows.
        /// </summary>
        private const int c_nWords = 5;
        /// <summary>
        /// Rendering settings shared by every generated user title; the static constructor builds
        /// them.
        /// </summary>
        private static readonly ResourceRichTextSettings s_richTextSettings;

        /// <summary>
        /// Guards every mutable field below. Monitor is re-entrant, so getters such as Title can
        /// call TextRange and EffectiveReference while already holding it.
        /// </summary>
        private readonly object m_lock ;
        private readonly string m_resourceId ;
        /// <summary>
        /// Set once the user has assigned a title. After that, an empty user title is kept instead
        /// of being replaced by the generated one.
        /// </summary>
        private bool m_isUserSetUserTitle ;
        /// <summary>
        /// Cached answer for ShouldUpdateDataValue; null means not yet computed, and any change to
        /// the range or the saved string resets it to null.
        /// </summary>
        private bool? m_shouldUpdateDataValue ;
        /// <summary>
        /// Non-null only for a deferred note whose range has not been loaded yet. The TextRange
        /// getter clears it after its first attempt, so the resource is opened at most once.
        /// </summary>
        private ResourceManager m_resourceManager ;
        private ResourceTextRange m_textRange ;
        private DataTypeReference m_effectiveReference ;
        private RichTextContainer m_title ;
        private RichTextContainer m_generatedUserTitle ;
        /// <summary>
        /// Serialized range as last stored. It is compared against a fresh serialization to decide
        /// whether the stored value is out of date.
        /// </summary>
        private string m_savedTextRange ;

        public string ResourceId
        {
            get
            {
                return m_resourceId;
            }
        }

        public ResourceTextRange TextRange
        {
            get
            {
                // The deferred load runs under the lock, but the update check runs after the lock
                // is released, because ShouldUpdateDataValue takes the lock itself and may call
                // GetDataValue.
                ResourceTextRange result ;
                var lockTaken = false ;
                var lockObject = m_lock ;
                try
                {
                    Monitor.Enter(lockObject, ref lockTaken) ;
                    if ((m_resourceManager) != null)
                    {
                        // A note with a pending resource manager must not already hold a loaded
                        // range.
                        Verify.IsNull(m_textRange) ;
                        // If the resource cannot be opened, m_textRange stays null and the manager
                        // is still cleared, so later reads return null without retrying.
                        var resource = m_resourceManager.OpenResource(m_resourceId);
                        if ((resource) != null)
                        {
                            m_textRange = ResourceUtility.TryLoadTextRange(resource, m_savedTextRange);
                            // The range has just been loaded, so any cached update decision is
                            // reset and recomputed against it.
                            m_shouldUpdateDataValue = null;
                        }
                        m_resourceManager = null;
                    }
                    result = m_textRange;
                }
                finally
                {
                    if ((lockTaken))
                    {
                        Monitor.Exit(lockObject) ;
                    }
                }
                // Once a range is loaded whose serialization carries a newer resource version,
                // listeners are told that the stored data should be rewritten.
                if ((ShouldUpdateDataValue))
                {
                    RaisePropertyChanged(ShouldUpdateDataValueProperty);
                }
                return result ;
            }
        }

        public DataTypeReference EffectiveReference
        {
            get
            {
                var lockTaken = false ;
                var lockObject = m_lock ;
                try
                {
                    Monitor.Enter(lockObject, ref lockTaken) ;
                    if ((m_effectiveReference) == null)
                    {
                        // Computed on first use from the range, which may trigger the deferred
                        // load. If the range is null the result stays null, so it is computed
                        // again on the next read.
                        m_effectiveReference = ComputeEffectiveReference(TextRange);
                    }
                    return m_effectiveReference;
                }
                finally
                {
                    if ((lockTaken))
                    {
                        Monitor.Exit(lockObject) ;
                    }
                }
            }
        }

        public override ReadOnlyCollection<RichTextElement> Title
        {
            get
            {
                var lockTaken = false ;
                var lockObject = m_lock ;
                try
                {
                    Monitor.Enter(lockObject, ref lockTaken) ;
                    if ((m_title) == null)
                    {
                        // Built once from the resource id, the range and the effective reference.
                        // SetTextRange replaces it directly instead of clearing it.
                        m_title = DigitalLibraryRichText.CreateContainer(CreateTitle(m_resourceId, TextRange, EffectiveReference).ToReadOnlyCollection());
                    }
                    return m_title.Elements;
                }
                finally
                {
                    if ((lockTaken))
                    {
                        Monitor.Exit(lockObject) ;
                    }
                }
            }
        }

        /// <summary>
        /// Public entry point that materializes the lazy title sequence into a read-only list, so
        /// callers can enumerate it more than once.
        /// </summary>
        public static ReadOnlyCollection<RichTextElement> CreateUserTitleFromTextRange(ResourceTextRange tr)
        {
            return CreateUserTitleFromTextRangeImpl(tr).ToList().AsReadOnly();
        }

        /// <summary>
        /// Builds the stored form of a range from its resource id and a fresh serialization. A null
        /// range is rejected here instead of producing an empty value.
        /// </summary>
        public static NoteData GetDataValue(ResourceTextRange textRange)
        {
            if ((textRange == null))
            {
                throw new ArgumentNullException("textRange");
            }
            return new NoteData
            {
                ResourceId = textRange.Resource.ResourceId
                , SavedTextRange = textRange.SaveToString()
            };
        }

        /// <summary>
        /// Parses a parameter string with the two keys written by GetDataValue. A missing key
        /// throws an ArgumentException that includes the whole input text.
        /// </summary>
        public static void ReadDataValue(string strData, out string strResourceId, out string strSavedTextRange)
        {
            var dictionary = new ParametersDictionary(strData);
            if (!dictionary.TryGetValue("ResourceId", out strResourceId))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Could not read resource id from data: {0}.", strData), "strData");
            }
            if (!dictionary.TryGetValue("SavedTextRange", out strSavedTextRange))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Could not read saved text range from data: {0}.", strData), "strData");
            }
        }

        /// <summary>
        /// Picks the reference that best describes the range. Reference-kind milestone indexes are
        /// filtered to non-generic, visible data types and ordered by the per-resource priority
        /// list. The first index that has milestones inside the range wins, and its references are
        /// merged, keeping the first merged reference. If nothing matches, or the range is null,
        /// the result is null.
        /// </summary>
        public static DataTypeReference ComputeEffectiveReference(ResourceTextRange textRange)
        {
            if ((textRange == null))
            {
                return null;
            }
            var range = textRange.Resource.MilestoneIndexes
                .Where(mi => mi.Kind == ResourceMilestoneIndexKind.Reference && !mi.DataType.IsGeneric && !mi.DataType.IsHidden)
                .OrderBy(mi => mi, new MilestoneIndexPriorityComparer(textRange.Resource.ResourceId))
                .Select(mi => mi.GetMilestonesInTextRange(textRange))
                .WhereNotNull()
                .FirstOrDefault();
            if ((range) == null)
            {
                return null;
            }
            // Several milestones can fall inside one range; merging combines them before the first
            // result is taken.
            return DataTypeUtility.Merge(range.References).FirstOrDefault<DataTypeReference>();
        }

        public override DataTypeReference GetEffectiveReference()
        {
            return this.EffectiveReference;
        }

        /// <summary>
        /// Replaces the range and rebuilds every derived value eagerly. Afterwards the title,
        /// reference and generated user title match the new range without waiting for lazy
        /// recomputation.
        /// </summary>
        public void SetTextRange(ResourceTextRange newTextRange)
        {
            if ((newTextRange == null))
            {
                throw new ArgumentNullException("newTextRange");
            }
            // A note can never move to another resource, because m_resourceId is readonly and is
            // used for the title link and the stored data.
            if ((newTextRange.Resource.ResourceId) != (m_resourceId))
            {
                throw new ArgumentException("Cannot set a text range for a different resource.", "newTextRange");
            }
            var lockTaken = false ;
            var lockObject = m_lock ;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken) ;
                m_textRange = newTextRange;
                // Discards any pending deferred load, so the TextRange getter will not later
                // overwrite the new range with the old saved string.
                m_resourceManager = null;
                m_shouldUpdateDataValue = null;
                m_effectiveReference = ComputeEffectiveReference(m_textRange);
                m_title = DigitalLibraryRichText.CreateContainer(CreateTitle(m_resourceId, m_textRange, m_effectiveReference).ToReadOnlyCollection());
                m_generatedUserTitle = DigitalLibraryRichText.CreateContainer(CreateUserTitleFromTextRange(m_textRange));
            }
            finally
            {
                if ((lockTaken))
                {
                    Monitor.Exit(lockObject) ;
                }
            }
            // The flags and change notifications are set after the lock is released, so event
            // handlers run without holding m_lock.
            IsEdited = true;
            NeedsFilterRefresh = true;
            RaisePropertyChanged(TextRangeProperty, EffectiveReferenceProperty, TitleProperty, UserTitleProperty);
        }

        protected override Note CopyCore(long? nId, NoteProperties noteProperties)
        {
            var lockTaken = false ;
            var lockObject = m_lock ;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken) ;
                // The copy receives the saved string, any loaded range and any pending resource
                // manager. An unloaded copy can therefore load itself lazily as the source would
                // have.
                return new TextRangeNote(nId, noteProperties, m_resourceId, m_savedTextRange, m_textRange, m_resourceManager);
            }
            finally
            {
                if ((lockTaken))
                {
                    Monitor.Exit(lockObject) ;
                }
            }
        }

        protected override void IndexCore(IDocumentIndexer docIndex, ref int nCharacterOffset , ref int nWordOffset )
        {
            // Only the effective reference is indexed, under the field "references". The character
            // and word offsets advance only when a reference exists.
            if ((EffectiveReference) != null)
            {
                DocumentIndexerUtility.IndexReference(docIndex, EffectiveReference, "references", ref nCharacterOffset, ref nWordOffset);
            }
        }

        /// <summary>
        /// Returns the base user title when it has elements. Otherwise it returns that empty title
        /// if the user set it deliberately, or else a title generated from the range and cached
        /// until SetTextRange replaces it.
        /// </summary>
        protected override RichTextContainer GetUserTitleCore()
        {
            var userTitle = base.GetUserTitleCore();
            var elements = userTitle.Elements;
            if (elements != null)
            {
                var count = elements.Count;
                if (count > 0)
                {
                    return userTitle;
                }
            }
            var lockTaken = false ;
            var lockObject = m_lock ;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken) ;
                if ((m_isUserSetUserTitle))
                {
                    return userTitle;
                }
                else
                {
                    if ((m_generatedUserTitle) == null)
                    {
                        m_generatedUserTitle = DigitalLibraryRichText.CreateContainer(CreateUserTitleFromTextRange(TextRange));
                    }
                    return m_generatedUserTitle;
                }
            }
            finally
            {
                if ((lockTaken))
                {
                    Monitor.Exit(lockObject) ;
                }
            }
        }

        /// <summary>
        /// Records that the title came from the user, so GetUserTitleCore stops substituting the
        /// generated preview even when the title is empty.
        /// </summary>
        protected override void OnSetUserTitle()
        {
            var lockTaken = false ;
            var lockObject = m_lock ;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken) ;
                m_isUserSetUserTitle = true;
            }
            finally
            {
                if ((lockTaken))
                {
                    Monitor.Exit(lockObject) ;
                }
            }
        }

        /// <summary>
        /// Factory for a note whose range is already resolved; no resource manager is kept.
        /// </summary>
        internal static TextRangeNote CreateTextRangeNote(long? nId, NoteProperties noteProperties, string resourceId, string savedTextRange, ResourceTextRange textRange)
        {
            return new TextRangeNote(nId, noteProperties, resourceId, savedTextRange, textRange, null);
        }

        /// <summary>
        /// Factory for a lazy note. The range is parsed from savedTextRange on the first read of
        /// TextRange, through the supplied resource manager.
        /// </summary>
        internal static TextRangeNote CreateDeferredTextRangeNote(long? nId, NoteProperties noteProperties, string resourceId, string savedTextRange, ResourceManager resourceManager)
        {
            return new TextRangeNote(nId, noteProperties, resourceId, savedTextRange, null, resourceManager);
        }

        internal TextRangeNote(long? nId, NoteProperties noteProperties, string resourceId, string savedTextRange, ResourceTextRange optionalTextRange, ResourceManager optionalResourceManager)
            : base(NoteKind.TextRange, nId, noteProperties)
        {
            // Both strings are required even when a live range is supplied, because GetDataValue
            // and ShouldUpdateDataValue fall back to or compare against them.
            if ((resourceId) == null)
            {
                throw new ArgumentNullException("resourceId");
            }
            if ((savedTextRange) == null)
            {
                throw new ArgumentNullException("savedTextRange");
            }
            this.m_lock = new object();
            this.m_resourceId = resourceId;
            this.m_savedTextRange = savedTextRange;
            this.m_resourceManager = optionalResourceManager;
            // A supplied range must belong to the same resource as the id.
            Verify.IsTrue((optionalTextRange == null) || (m_resourceId == optionalTextRange.Resource.ResourceId));
            this.m_textRange = optionalTextRange;
        }

        /// <summary>
        /// When a range is loaded, it is serialized fresh, so the value reflects the current range.
        /// Otherwise the stored string is returned unchanged.
        /// </summary>
        internal override NoteData GetDataValue()
        {
            var lockTaken = false ;
            var lockObject = m_lock ;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken) ;
                if ((m_textRange) != null)
                {
                    return TextRangeNote.GetDataValue(m_textRange);
                }
                else
                {
                    return new NoteData
                    {
                        ResourceId = m_resourceId
                        , SavedTextRange = m_savedTextRange
                    };
                }
            }
            finally
            {
                if ((lockTaken))
                {
                    Monitor.Exit(lockObject) ;
                }
            }
        }

        /// <summary>
        /// Answers whether the stored string should be rewritten. The answer is cached until the
        /// range or the saved string changes.
        /// </summary>
        internal override bool ShouldUpdateDataValue
        {
            get
            {
                var lockTaken = false ;
                var lockObject = m_lock ;
                try
                {
                    Monitor.Enter(lockObject, ref lockTaken) ;
                    if ((m_shouldUpdateDataValue) != (null))
                    {
                        return m_shouldUpdateDataValue.Value;
                    }
                }
                finally
                {
                    if ((lockTaken))
                    {
                        Monitor.Exit(lockObject) ;
                    }
                }
                // Computed outside the lock; GetDataValue takes the lock on its own.
                var dataValue = GetDataValue();
                if ((dataValue.SavedTextRange) == null)
                {
                    throw new InvalidOperationException("SavedTextRange cannot be null.");
                }
                var shouldUpdateDataValue = false;
                // Equal strings mean nothing changed. Different strings can only come from a
                // loaded range, since an unloaded note returns m_savedTextRange itself.
                if ((dataValue.SavedTextRange) != (m_savedTextRange))
                {
                    Verify.IsNotNull(m_textRange);
                    var resource = m_textRange.Resource;
                    var resourceVersionFromSavedTextRange = resource.GetResourceVersionFromSavedTextRange(m_savedTextRange);
                    // An update is requested only when the version read from the fresh string
                    // sorts ordinally after the version in the stored one. For example, versions
                    // "B" and "A" give a positive result and true; the reverse order gives false.
                    shouldUpdateDataValue = string.CompareOrdinal(resource.GetResourceVersionFromSavedTextRange(dataValue.SavedTextRange), resourceVersionFromSavedTextRange) > 0;
                }
                var cacheLockTaken = false ;
                var cacheLockObject = m_lock ;
                try
                {
                    Monitor.Enter(cacheLockObject, ref cacheLockTaken) ;
                    m_shouldUpdateDataValue = shouldUpdateDataValue;
                }
                finally
                {
                    if ((cacheLockTaken))
                    {
                        Monitor.Exit(cacheLockObject) ;
                    }
                }
                return shouldUpdateDataValue;
            }
        }

        /// <summary>
        /// Called after the data has been written. It adopts the written string and clears the
        /// cache, so the next check compares against what was actually saved.
        /// </summary>
        internal override void SetUpdatedDataValue(NoteData dataSaved)
        {
            if ((dataSaved.SavedTextRange) == null)
            {
                throw new ArgumentException("SavedTextRange property cannot be null.", "dataSaved");
            }
            var lockTaken = false ;
            var lockObject = m_lock ;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken) ;
                m_savedTextRange = dataSaved.SavedTextRange;
                m_shouldUpdateDataValue = null;
            }
            finally
            {
                if ((lockTaken))
                {
                    Monitor.Exit(lockObject) ;
                }
            }
        }

        /// <summary>
        /// Builds the note title. A resource link is positioned at the start of the range when
        /// there is one. With a reference, it renders the reference in bookmark style and swaps
        /// every reference element for that link. With neither a reference nor a range, it yields
        /// the link, an "unavailable resource" message and an end element. With a range but no
        /// reference, it yields no elements.
        /// </summary>
        private static IEnumerable<RichTextElement> CreateTitle(string resourceId, ResourceTextRange textRange, DataTypeReference dataTypeReference)
        {
            var rtLink = new RichTextResourceLink
            {
                ResourceId = resourceId
            };

            if ((textRange) != null)
            {
                rtLink.Position = textRange.Position.SaveToString();
            }

            if ((dataTypeReference) != null)
            {
                var result = from elem in dataTypeReference.RenderRichTextCurrentCulture(DataTypeRenderStyle.ForBookmarks) select (elem is RichTextReference) ? rtLink : elem;

                foreach (var elem in result)
                {
                    yield return elem;
                }
            }
            else
            {
                if ((textRange) == null)
                {
                    yield return rtLink;

                    yield return new RichTextRun
                    {
                        Text = OurResources.TextRangeNoteUnavailableResource
                    };

                    yield return new RichTextEndElement();
                }
            }
        }

        /// <summary>
        /// Generates a short italic preview of the range's text. A null range yields nothing.
        /// </summary>
        private static IEnumerable<RichTextElement> CreateUserTitleFromTextRangeImpl(ResourceTextRange tr)
        {
            if ((tr) == null)
            {
                yield break;
            }

            IEnumerable<RichTextElement> content;
            var isEmpty = tr.IsEmpty;
            // An empty range is a bare position, so the preview is the next c_nWords words,
            // followed by an ellipsis further down.
            if (isEmpty)
            {
                var tr2 = tr.Move(ResourceTextUnit.Word, c_nWords);
                var textRange = tr.Union(tr2);
                content = textRange.GetRichTextContent(s_richTextSettings, WorkState.None);
            }
            else
            {
                // For a non-empty range the preview is the first two words and the last three
                // words, unless these pieces meet or are close enough that the whole range is
                // short. In that case the full range text is used.
                var start = tr.Start;
                var tr3 = start.Move(ResourceTextUnit.Word, 2);
                var startRange = start.Union(tr3);
                var end = tr.End;
                // The first two words already reach the end of the range, so the range is at most
                // about two words long.
                if (startRange.Intersects(end))
                {
                    content = tr.GetRichTextContent(s_richTextSettings, WorkState.None);
                }
                else
                {
                    var endStart = end.Move(ResourceTextUnit.Word, -3);
                    var endRange = endStart.Union(end);
                    if (startRange.Intersects(endRange))
                    {
                        content = tr.GetRichTextContent(s_richTextSettings, WorkState.None);
                    }
                    else
                    {
                        // The start piece moved one word forward still reaches the end piece, so
                        // the words left out would be few; the full text is shown instead of an
                        // ellipsis.
                        var tr4 = startRange.Move(ResourceTextUnit.Word, 1);
                        if (tr4.Intersects(endRange))
                        {
                            content = tr.GetRichTextContent(s_richTextSettings, WorkState.None);
                        }
                        else
                        {
                            // Long ranges become start words, an ellipsis with a trailing space,
                            // then end words. For example, a twelve-word selection shows its first
                            // two and last three words.
                            content = startRange.GetRichTextContent(s_richTextSettings, WorkState.None).Append(new RichTextRun
                            {
                                Text = "… "
                            }).Concat(endRange.GetRichTextContent(s_richTextSettings, WorkState.None));
                        }
                    }
                }
            }
            if (isEmpty)
            {
                content = content.Append(new RichTextRun
                {
                    Text = "…"
                });
            }
            // Filters the content through formatting rules that allow font variant and flow
            // direction, then through the note-title filter.
            var richTextFilterChain = new RichTextFilterChain();
            var filters = richTextFilterChain.Filters;
            var item = new RichTextFormattingFilter();
            item.AllowFontVariant = true;
            item.AllowFlowDirection = true;
            filters.Add(item);
            richTextFilterChain.Filters.Add(new RichTextNoteTitleFilter());
            var result = richTextFilterChain;
            // The whole preview is wrapped in an italic span, which the final end element closes.
            var richTextSpan = new RichTextSpan();
            richTextSpan.FontItalic = true;
            yield return richTextSpan;

            foreach (var richTextElement in result.Execute(content))
            {
                var richTextContent = richTextElement as RichTextContent;
                if ((richTextContent) != null)
                {
                    var language = richTextContent.Language;
                    // Content tagged with either of these two language codes has italics turned
                    // off inside the italic span.
                    if (language.HasValue && (language.Value.Language == "el" || language.Value.Language == "he"))
                    {
                        richTextContent.FontItalic = false;
                    }
                }
                yield return richTextElement;
            }

            yield return new RichTextEndElement();
        }

        /// <summary>
        /// Resolves the property names used in change notifications from expressions, so they
        /// follow renames of the properties. The rendering settings keep only inline text and turn
        /// line breaks and paragraph ends into spaces, which keeps the preview on one line.
        /// </summary>
        static TextRangeNote()
        {
            TextRangeProperty = ExpressionUtility.GetPropertyName<TextRangeNote, ResourceTextRange>(n => n.TextRange);
            EffectiveReferenceProperty = ExpressionUtility.GetPropertyName<TextRangeNote, DataTypeReference>(n => n.EffectiveReference);
            TextRangeNote.s_richTextSettings = new ResourceRichTextSettings
            {
                InlinesOnly = true
                , ExcludeAlternateText = true
                , ExcludeData = true
                , ExcludeFields = true
                , InterlinearSetting = ResourceRichTextInterlinearSetting.Both
                , LineBreak = RichTextUtility.CreateRichTextFromPlainText(" ")
                , ParagraphEnd = RichTextUtility.CreateRichTextFromPlainText(" ")
            };
        }

        /// <summary>
        /// Orders milestone indexes by the position of their data type name in a priority list
        /// chosen by resource id.
        /// </summary>
        private sealed class MilestoneIndexPriorityComparer : IComparer<ResourceMilestoneIndex>
        {
            private static readonly string[] s_noPriority = new string[0];
            /// <summary>
            /// Per-resource preferred data type names; the earlier a name appears in its list, the
            /// higher its priority.
            /// </summary>
            private static readonly Dictionary<string, string[]> s_resourceDataTypePriority = new Dictionary<string, string[]>
            {
                {
                    "LLS:46.10.16", new string[]
                    {
                        "tdnt"
                    }
                }
                , {
                    "LLS:46.30.3", new string[]
                    {
                        "strongs+h"
                        , "strongs+g"
                    }
                }
                , {
                    "LLS:46.50.3", new string[]
                    {
                        "twot"
                    }
                }
                , {
                    "LLS:COMMGOSTHOMEN", new string[]
                    {
                        "ntapoc"
                    }
                }
                , {
                    "LLS:COMMGOSTHOMGE", new string[]
                    {
                        "ntapoc"
                    }
                }
                , {
                    "LLS:GSPTHOMCOP", new string[]
                    {
                        "ntapoc"
                    }
                }
                , {
                    "LLS:GSPTHOMENG", new string[]
                    {
                        "ntapoc"
                    }
                }
                , {
                    "LLS:GSPTHOMGER", new string[]
                    {
                        "ntapoc"
                    }
                }
                , {
                    "LLS:GSPTHOMGRK", new string[]
                    {
                        "ntapoc"
                    }
                }
            };
            private readonly ByIndexComparer<string> m_comparer;
            public MilestoneIndexPriorityComparer(string resourceId)
            {
                // Resources without an entry get an empty list. Names missing from the list sort
                // after every listed name, so for a resource whose list starts with "strongs+h",
                // that index comes first.
                var comparer = new ByIndexComparer<string>(s_resourceDataTypePriority.GetValueOrDefault(resourceId, s_noPriority))
                {
                    MissingItemBehavior = MissingItemBehavior.Last
                };
                m_comparer = comparer;
            }
            public int Compare(ResourceMilestoneIndex left, ResourceMilestoneIndex right)
            {
                return m_comparer.Compare(left.DataTypeName, right.DataTypeName);
            }
        }
    }
}
