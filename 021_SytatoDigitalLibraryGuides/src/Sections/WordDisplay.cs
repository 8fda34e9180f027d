/*
 * Models the words shown in a word-by-word view and saves and restores their per-word state as
 * XML. WordDisplayBase holds the shared word data and the selection, expansion, notes and
 * notes-focus state, storing changes through DataModel's SetPropertyField. A change to the notes,
 * or ending note editing, sets NeedsSaving; Save writes one word element and clears that flag.
 * ReadWordSettings parses those elements back into VerseWordSavedSettings keyed by tag.
 * WordDisplaySingle supplies its own tag and word models, WordDisplaySeries groups single words
 * and takes no notes, and the remaining classes are read-only holders for word data and word-sense
 * entries, with relationship terms nested as a tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.Resources.WordSenses;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.With;
namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public class WordDisplayBase : DataModel
    {
        /// <summary>
        /// Save writes these XML names and ReadWordSettings reads them back, so renaming any of
        /// them stops previously saved settings from being read.
        /// </summary>
        private const string c_strWord = "word";
        private const string c_strTag = "tag";
        private const string c_strNotes = "notes";
        private const string c_strIsExpanded = "is-expanded";
        private const string c_strIsSelected = "is-selected";

        /// <summary>
        /// The names come from property lambdas, so the SetPropertyField calls pass names that
        /// follow the properties if they are renamed.
        /// </summary>
        public static readonly string IsSelectedProperty = ExpressionUtility.GetPropertyName((WordDisplayBase x) => x.IsSelected);
        public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName((WordDisplayBase x) => x.IsExpanded);
        public static readonly string NeedsSavingProperty = ExpressionUtility.GetPropertyName((WordDisplayBase x) => x.NeedsSaving);
        public static readonly string NotesProperty = ExpressionUtility.GetPropertyName((WordDisplayBase x) => x.Notes);
        public static readonly string NotesFocusedProperty = ExpressionUtility.GetPropertyName((WordDisplaySingle x) => x.NotesFocused);
        private readonly string m_strText;
        private readonly LanguageName m_language;
        private readonly ResourcePosition m_resourcePosition;
        private readonly ReverseInterlinearReference m_reverseInterlinearReference;
        private readonly ReadOnlyCollection<RichTextElement> m_collTransliteration;
        private readonly RichTextContentUnitOld m_contentUnit;
        /// <summary>
        /// May be null: the constructor stores whatever it is given, and the Notes setter stores
        /// null when the notes contain no text.
        /// </summary>
        private IEnumerable<RichTextElement> m_seqNotes;
        private bool m_bIsSelected;
        private bool m_bIsExpanded;
        private bool m_bNotesFocused;
        private bool m_bNeedsSaving;
        /// <summary>
        /// Flipped by every ToggleNotesBehavior run but left alone by Begin/EndNoteEditingBehavior.
        /// For example, Toggle sets it and NotesFocused to true, EndNoteEditing then clears only
        /// NotesFocused, and the next Toggle flips this flag back to false, so NotesFocused stays
        /// false.
        /// </summary>
        private bool m_bExplicitNotesToggleState;

        internal WordDisplayBase(string strText, LanguageName language, ResourcePosition resourcePosition, ReverseInterlinearReference reverseInterlinearReference, ReadOnlyCollection<RichTextElement> collTransliteration, RichTextContentUnitOld contentUnit, bool bIsExpanded, 
            IEnumerable<RichTextElement> seqNotes)
        {
            m_strText = strText;
            m_language = language;
            m_resourcePosition = resourcePosition;
            m_reverseInterlinearReference = reverseInterlinearReference;
            m_collTransliteration = collTransliteration;
            m_contentUnit = contentUnit;
            m_bIsSelected = false;
            m_bIsExpanded = bIsExpanded;
            m_seqNotes = seqNotes;
        }

        public string Text
        {
            get
            {
                return m_strText;
            }
        }

        public LanguageName Language
        {
            get
            {
                return m_language;
            }
        }

        public ResourcePosition ResourcePosition
        {
            get
            {
                return m_resourcePosition;
            }
        }

        public ReverseInterlinearReference ReverseInterlinearReference
        {
            get
            {
                return m_reverseInterlinearReference;
            }
        }

        public ReadOnlyCollection<RichTextElement> Transliteration
        {
            get
            {
                return m_collTransliteration;
            }
        }

        public RichTextContentUnitOld RichTextContentUnit
        {
            get
            {
                return m_contentUnit;
            }
        }

        /// <summary>
        /// The base reads the content unit's tag, so RichTextContentUnit must be non-null for any
        /// type that does not override this. WordDisplaySingle overrides it with its own string.
        /// </summary>
        public virtual string Tag
        {
            get
            {
                return RichTextContentUnit.Tag;
            }
        }

        public bool IsSelected
        {
            get
            {
                return m_bIsSelected;
            }
            set
            {
                VerifyAccess();
                SetPropertyField(IsSelectedProperty, value, ref m_bIsSelected);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return m_bIsExpanded;
            }
            set
            {
                VerifyAccess();
                SetPropertyField(IsExpandedProperty, value, ref m_bIsExpanded);
            }
        }

        public bool NeedsSaving
        {
            get
            {
                return m_bNeedsSaving;
            }
            // Private: it is raised only by a notes change or by EndNoteEditingBehavior, and
            // cleared only by Save.
            private set
            {
                VerifyAccess();
                SetPropertyField(NeedsSavingProperty, value, ref m_bNeedsSaving);
            }
        }

        public IEnumerable<RichTextElement> Notes
        {
            get
            {
                return m_seqNotes;
            }
            set
            {
                VerifyAccess();

                // Notes are kept only if at least one RichTextRun has non-empty text. For example,
                // null, an empty sequence, or a sequence holding only empty runs or non-run
                // elements all become null, so Save writes no notes element for them.
                var seqNotes = value.EmptyIfNull().OfType<RichTextRun>().Any(run => !string.IsNullOrEmpty(run.Text)) ? value : null;

                // NeedsSaving is raised only when SetPropertyField reports that the stored value
                // changed, so assigning notes equal to the current ones does not mark the word for
                // saving.
                if (SetPropertyField(NotesProperty, seqNotes, ref m_seqNotes))
                    NeedsSaving = true;
            }
        }

        public bool NotesFocused
        {
            get
            {
                return m_bNotesFocused;
            }
            private set
            {
                VerifyAccess();
                // Gaining focus also forces IsExpanded to true. Losing focus leaves expansion as
                // it is.
                if (value)
                    IsExpanded = true;
                SetPropertyField(NotesFocusedProperty, value, ref m_bNotesFocused);
            }
        }

        /// <summary>
        /// WordDisplaySeries returns false, which turns this into the enabling check for all three
        /// note behaviors.
        /// </summary>
        public virtual bool AcceptsNotes
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Each read builds a new Behavior from an action and the AcceptsNotes check, so the
        /// behavior never caches state; the toggle state lives in m_bExplicitNotesToggleState.
        /// </summary>
        public IBehavior ToggleNotesBehavior
        {
            get
            {
                return new Behavior(
                   () =>
                   {
                       m_bExplicitNotesToggleState = !m_bExplicitNotesToggleState;
                       NotesFocused = m_bExplicitNotesToggleState;
                   },
                    () => AcceptsNotes);
            }
        }

        public IBehavior EndNoteEditingBehavior
        {
            get
            {
                return new Behavior(
                   () =>
                   {                       
                       // Marks the word for saving even if the notes text did not change.
                       NeedsSaving = true;
                       NotesFocused = false;
                   },
                    () => AcceptsNotes);
            }
        }

        public IBehavior BeginNoteEditingBehavior
        {
            get
            {
                return new Behavior(
                   () =>
                   {
                       NotesFocused = true;
                   },
                    () => AcceptsNotes);
            }
        }

        /// <summary>
        /// Writes a word element whose tag, is-selected and is-expanded attributes are the names
        /// ReadWordSettings expects. The booleans are written with XmlConvert as "true" or "false",
        /// which matches the bool casts used when reading.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            using (writer.WriteScopedElement(c_strWord, c_strTag, Tag, c_strIsSelected, XmlConvert.ToString(IsSelected), c_strIsExpanded, XmlConvert.ToString(IsExpanded)))
            {
                // Count() enumerates the whole sequence. When notes are null or empty, no notes
                // child is written, and ReadWordSettings then yields null notes for this word.
                if (Notes != null && Notes.Count() > 0)
                {
                    using (writer.WriteScopedElement(c_strNotes))
                    {
                        DigitalLibraryRichText.Serializer.WriteRichTextToXml(Notes, writer);
                    }
                }
            }
            // Reached only after the whole element has been written, so a write that throws leaves
            // NeedsSaving set.
            NeedsSaving = false;
        }

        /// <summary>
        /// A null element gives an empty dictionary. Every word child must carry is-selected and
        /// is-expanded: XAttribute's explicit bool cast throws when the attribute is missing or is
        /// not a valid boolean, whereas the string cast on the tag yields null when the tag is
        /// missing.
        /// </summary>
        public static Dictionary<string, VerseWordSavedSettings> ReadWordSettings(XElement elementWords)
        {
            var dictWordPanels = new Dictionary<string, VerseWordSavedSettings>();
            if (elementWords != null)
            {
                foreach (var elementWord in elementWords.Elements(c_strWord))
                {
                    string strTag = (string)elementWord.Attribute(c_strTag);
                    bool bIsSelected = (bool)elementWord.Attribute(c_strIsSelected);
                    bool bIsExpanded = (bool)elementWord.Attribute(c_strIsExpanded);
                    // With no notes child the result is null; otherwise a reader over the notes
                    // element is moved onto that element before its child nodes are parsed as rich
                    // text.
                    var collNotes = elementWord.Element(c_strNotes)
                                               .IfNotNull(
                                                   elemNotes => DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(
                                                       elemNotes.CreateReader()
                                                                .With(readerNotes => readerNotes.MoveToContent())));

                    // Words with a null or empty tag are dropped. With duplicate tags the later
                    // element wins, so two elements tagged "a" leave only the second one's
                    // settings.
                    if (!string.IsNullOrEmpty(strTag))
                        dictWordPanels[strTag] = new VerseWordSavedSettings(bIsSelected, bIsExpanded, collNotes);
                }
            }
            return dictWordPanels;
        }
    }

    /// <summary>
    /// Passes an empty read-only notes collection to the base and rejects notes through
    /// AcceptsNotes, so the note behaviors cannot run and Save writes no notes element unless Notes
    /// is assigned directly.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class WordDisplaySeries : WordDisplayBase
    {
        private readonly ReadOnlyCollection<WordDisplaySingle> m_words;

        public WordDisplaySeries(string strText, LanguageName language, ResourcePosition resourcePosition, ReverseInterlinearReference reverseInterlinearReference, ReadOnlyCollection<RichTextElement> collTransliteration, RichTextContentUnitOld contentUnit, ReadOnlyCollection<WordDisplaySingle> words, bool bIsExpanded) 
            : base(strText, language, resourcePosition, reverseInterlinearReference, collTransliteration, contentUnit, bIsExpanded, ListUtility.CreateReadOnlyCollection<RichTextElement>())
        {
            m_words = words;
        }

        public ReadOnlyCollection<WordDisplaySingle> WordDisplays
        {
            get
            {
                return m_words;
            }
        }

        public override bool AcceptsNotes
        {
	        get
	        {
		        return false;
	        }
        }
    }

    /// <summary>
    /// Uses the tag passed in rather than the content unit's tag, so this string is the key that
    /// Save writes and ReadWordSettings uses for the dictionary.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class WordDisplaySingle : WordDisplayBase
    {
        private readonly OriginalLanguageWordModel m_wordModel;
        private readonly UsageSummaryHitModel m_usageSummaryHitModel;
        private readonly string m_strTag;

        public WordDisplaySingle(string strText, LanguageName language, ResourcePosition resourcePosition, 
            ReverseInterlinearReference reverseInterlinearReference, ReadOnlyCollection<RichTextElement> collTransliteration, 
            RichTextContentUnitOld contentUnit, string strTag, OriginalLanguageWordModel wordModel, UsageSummaryHitModel usageSummaryHitModel, 
            bool bIsExpanded, IEnumerable<RichTextElement> listNotes) 
            : base(strText, language, resourcePosition, reverseInterlinearReference, collTransliteration, contentUnit, bIsExpanded, listNotes)
        {
            m_wordModel = wordModel;
            m_usageSummaryHitModel = usageSummaryHitModel;
            m_strTag = strTag;
        }

        public OriginalLanguageWordModel WordModel
        {
            get
            {
                return m_wordModel;
            }
        }

        public UsageSummaryHitModel ReverseInterlinearHitModel
        {
            get
            {
                return m_usageSummaryHitModel;
            }
        }
        
        public override string Tag
        {
            get
            {
                return m_strTag;
            }
        }
    }

    /// <summary>
    /// Immutable bundle of a word's lemma, word number, gloss, transliteration and pronunciation;
    /// every value is returned exactly as given to the constructor.
    /// </summary>
    internal sealed class WordModelData
    {
        private readonly Sytato.DataTypes.Specific.LemmaReference m_dtrLemma;
        private readonly Sytato.DataTypes.StringReference m_dtrWordNumber;
        private readonly string m_strGloss;
        private readonly ReadOnlyCollection<RichTextElement> m_collTransliteration;
        private readonly Pronunciation m_pronunciation;

        public WordModelData(
            Sytato.DataTypes.Specific.LemmaReference dtrLemma, 
            Sytato.DataTypes.StringReference dtrWordNumber, 
            string strGloss, 
            ReadOnlyCollection<RichTextElement> collTransliteration, 
            Pronunciation pronunciation)
        {
            m_dtrLemma = dtrLemma;
            m_dtrWordNumber = dtrWordNumber;
            m_strGloss = strGloss;
            m_collTransliteration = collTransliteration;
            m_pronunciation = pronunciation;
        }

        public Sytato.DataTypes.Specific.LemmaReference Lemma
        {
            get
            {
                return m_dtrLemma;
            }
        }

        public Sytato.DataTypes.StringReference WordNumber
        {
            get
            {
                return m_dtrWordNumber;
            }
        }

        public string Gloss
        {
            get
            {
                return m_strGloss;
            }
        }

        public ReadOnlyCollection<RichTextElement> Transliteration
        {
            get
            {
                return m_collTransliteration;
            }
        }

        public Pronunciation Pronunciation
        {
            get
            {
                return m_pronunciation;
            }
        }
    }

    /// <summary>
    /// Label and Definition are read from the sense on each access and HitCount from the density
    /// graph's TotalHitCount, so sense and densityGraph must be non-null for those properties.
    /// LemmaLinks is the only member that can change and starts null.
    /// </summary>
    [ObjectiveCVisible]
    public class WordSenseEntryModel
    {
        private readonly WordSense m_sense;
        private readonly Sytato.Utility.ViewModels.DensityGraphModel m_densityGraph;
        private readonly string m_partOfSpeech;
        private readonly ReadOnlyCollection<WordSenseRelationShipTerm> m_typeOfTree;
        private readonly ReadOnlyCollection<WordSenseRelationShipTerm> m_partOfTree;
        private readonly ReadOnlyCollection<WordSenseLemma> m_lemmas;

        /// <summary>
        /// The parameters run lemmas, partOfTree, typeOfTree, which differs from the field order,
        /// so callers must pass the part-of tree before the type-of tree.
        /// </summary>
        public WordSenseEntryModel(WordSense sense, Sytato.Utility.ViewModels.DensityGraphModel densityGraph, string partOfSpeech, ReadOnlyCollection<WordSenseLemma> lemmas, ReadOnlyCollection<WordSenseRelationShipTerm> partOfTree, ReadOnlyCollection<WordSenseRelationShipTerm> typeOfTree)
        {
            m_sense = sense;
            m_densityGraph = densityGraph;
            m_partOfSpeech = partOfSpeech;
            m_partOfTree = partOfTree;
            m_typeOfTree = typeOfTree;
            m_lemmas = lemmas;
        }

        public WordSense Sense
        {
            get
            {
                return m_sense;
            }
        }

        public string Label
        {
            get
            {
                return m_sense.Label;
            }
        }

        public string Definition
        {
            get
            {
                return m_sense.Definition;
            }
        }

        public Sytato.Utility.ViewModels.DensityGraphModel DensityGraph
        {
            get
            {
                return m_densityGraph;
            }
        }

        public int HitCount
        {
            get
            {
                return m_densityGraph.TotalHitCount;
            }
        }

        public string PartOfSpeech
        {
            get
            {
                return m_partOfSpeech;
            }
        }

        public ReadOnlyCollection<WordSenseLemma> Lemmas
        {
            get
            {
                return m_lemmas;
            }
        }

        public ReadOnlyCollection<WordSenseRelationShipTerm> TypeOfTree
        {
            get
            {
                return m_typeOfTree;
            }
        }

        public ReadOnlyCollection<WordSenseRelationShipTerm> PartOfTree
        {
            get
            {
                return m_partOfTree;
            }
        }

        public ReadOnlyCollection<RichTextElement> LemmaLinks { get; set; }
    }

    /// <summary>
    /// A node in a word-sense relationship tree: Children holds the nested terms and
    /// IsSelectedSense marks a particular sense. Label reads from the sense, so wordSense must be
    /// non-null. ShowLineageMargin is the only member that can change and starts false.
    /// </summary>
    [ObjectiveCVisible]
    public class WordSenseRelationShipTerm
    {
        private readonly ReadOnlyCollection<WordSenseRelationShipTerm> m_children;
        private readonly WordSense m_wordSense;
        private readonly bool m_isSelectedSense;
        public WordSenseRelationShipTerm(WordSense wordSense, bool isSelectedSense, ReadOnlyCollection<WordSenseRelationShipTerm> children)
        {
            m_children = children;
            m_wordSense = wordSense;
            m_isSelectedSense = isSelectedSense;
            ShowLineageMargin = false;
        }


        public bool IsSelectedSense
        {
            get
            {
                return m_isSelectedSense;
            }
        }

        public bool ShowLineageMargin { get; set; }

        public string Label
        {
            get
            {
                return m_wordSense.Label;
            }
        }

        public WordSense WordSense
        {
            get
            {
                return m_wordSense;
            }
        }

        public ReadOnlyCollection<WordSenseRelationShipTerm> Children
        {
            get
            {
                return m_children;
            }
        }
    }
}
