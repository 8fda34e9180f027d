/*
 * Abstract base for a read-aloud view model, where derived classes supply the actual speech engine
 * through the abstract *Core hooks and the public Start, Stop, Pause, Resume, SkipBackward and
 * InitializeBookNarratorItems methods forward to those hooks unchanged. The class itself holds the
 * bindable playback state, the narrator list and the selected narrator, raising change
 * notifications through SetPropertyField and RaisePropertyChanged, and most getters run the base
 * VerifyAccess check first. Changes to the narrator collection automatically re-pick the
 * selection. GetTextToSpeechText is the shared text pipeline for derived classes: it limits long
 * ranges, filters rich-text fields, rewrites runs in CleanRichText, converts the result to plain
 * text and finishes with the regex replacements in CleanPlainText.
 */
using System.Linq;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility.Threading;
using Sytato.DataTypes;
using System.Collections.Generic;
using Sytato.DigitalLibrary.Audio;
using System;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Sytato.DigitalLibrary
{
    [ObjectiveCVisible]
    public abstract class ReadAloudViewModel : NotifyPropertyChangedThreadAffinedBase, IDisposable
    {
        /// <summary>
        /// Ranges whose IndexedLength is 500 or more are cut to one block (or 50 words) by
        /// GetTextToSpeechText, while shorter ranges are read whole.
        /// </summary>
        private const int c_articleCharacterLimit = 500;

        /// <summary>
        /// A regex pattern paired with its replacement string, applied in list order by
        /// CleanPlainText.
        /// </summary>
        private class Replacement
        {
            private readonly string m_match;
            private readonly string m_replace;

            public Replacement(string match, string replace)
            {
                m_match = match;
                m_replace = replace;
            }

            public string Match { get { return m_match; } }
            public string Replace { get { return m_replace; } }
        }

        /// <summary>
        /// Property names are derived from the property expressions and used as keys for
        /// SetPropertyField and RaisePropertyChanged.
        /// </summary>
        public static readonly string IsReadAloudRestrictedProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, bool>(x => x.IsReadAloudRestricted);
        public static readonly string IsPlayingProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, bool>(x => x.IsPlaying);
        public static readonly string ReferenceStringProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, string>(x => x.ReferenceString);
        public static readonly string MenuItemCaptionProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, string>(x => x.MenuItemCaption);
        public static readonly string ResourceNarratorsProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, ObservableCollection<ResourceNarratorInfo>>(x => x.ResourceNarrators);
        public static readonly string SelectedNarratorProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, ResourceNarratorInfo>(x => x.SelectedNarrator);
        public static readonly string ShowWordIndicatorProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, bool>(x => x.ShowWordIndicator);
        public static readonly string PlaybackRateProperty = ExpressionUtility.GetPropertyName<ReadAloudViewModel, int>(x => x.PlaybackRate);

        private static readonly List<Replacement> s_replacements = new List<Replacement>()
            {
                new Replacement(@"\[[0-9]+\]", ""), // footnotes
                new Replacement(@"[\u2018\u2019]", "'"), // single quotation marks
                new Replacement("[\u201C\u201D]", @"""") // double quotation marks
            };

        /// <summary>
        /// CleanRichText splits each run's text on any of these characters and rejoins the pieces
        /// with commas.
        /// </summary>
        private static readonly char[] s_bullets = new[]
            {
                '\u2022', // •
                '\u2023', // ‣
                '\u25E6', // ◦
                '\u2043', // ⁃
                '\u204C', // ⁌
                '\u204D', // ⁍
                '\u2219'  // ∙
            };

        private ObservableCollection<ResourceNarratorInfo> m_resourceNarrators;
        private ResourceNarratorInfo m_selectedNarrator;
        private bool m_showWordIndicator;
        private bool m_bIsRestricted;
        private bool m_bIsPlaying;
        private string m_strReferenceString;
        private int m_playbackRate;

        /// <summary>
        /// These are protected so derived classes can invoke them, while outside subscribers go
        /// through the event accessors below.
        /// </summary>
        protected EventHandler<GenericEventArgs<bool>> m_fnIsPlayingChanged;
        protected EventHandler m_fnResumePlayback;
        protected EventHandler m_fnEndingPlayback;

        public abstract bool CanChangeSpeed
        {
            get;
        }

        protected abstract void StartReadAloudCore();
        protected abstract void StopReadAloudCore();
        protected abstract void PauseReadAloudCore();
        protected abstract bool ReadAloudIsPaused();
        protected abstract void SetPlaybackRateCore(int newRate);
        protected abstract void SkipBackwardCore();
        protected abstract void ResumeReadAloudCore();

        protected abstract void InitializeBookNarratorItemsCore(LibraryCatalog libraryCatalog, bool allowBuiltInNarration, DataTypeReference reference, bool workingOnline);

        /// <summary>
        /// Subscribing here means every add, remove or reset of ResourceNarrators re-runs the
        /// narrator selection, and Dispose removes this handler again.
        /// </summary>
        public ReadAloudViewModel()
        {
            m_resourceNarrators = new ObservableCollection<ResourceNarratorInfo>();
            m_resourceNarrators.CollectionChanged += new NotifyCollectionChangedEventHandler(OnAvailableNarratorsChanged);
        }

        public void StartReadAloud()
        {
            StartReadAloudCore();
        }

        public void StopReadAloud()
        {
            StopReadAloudCore();
        }

        public void PauseReadAloud()
        {
            PauseReadAloudCore();
        }

        public void ResumeReadAloud()
        {
            ResumeReadAloudCore();
        }

        public bool IsReadAloudRestricted
        {
            get
            {
                VerifyAccess();
                return m_bIsRestricted;
            }
            set
            {
                // MenuItemCaption depends on this flag, so it is re-raised on every assignment,
                // even when the value is unchanged.
                SetPropertyField(IsReadAloudRestrictedProperty, value, ref m_bIsRestricted);
                RaisePropertyChanged(MenuItemCaptionProperty);
            }
        }

        public bool IsPlaying
        {
            get
            {
                VerifyAccess();
                return m_bIsPlaying;
            }
            set
            {
                // As with the restriction flag, the caption notification follows unconditionally.
                SetPropertyField(IsPlayingProperty, value, ref m_bIsPlaying);
                RaisePropertyChanged(MenuItemCaptionProperty);
            }
        }

        /// <summary>
        /// Nothing is stored here: each read asks the derived class again, and no change
        /// notification is raised for IsPaused.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                VerifyAccess();
                return ReadAloudIsPaused();
            }
        }

        public string ReferenceString
        {
            get
            {
                VerifyAccess();
                return m_strReferenceString;
            }
            protected set
            {
                SetPropertyField(ReferenceStringProperty, value, ref m_strReferenceString);
            }
        }

        public string MenuItemCaption
        {
            get
            {
                // Restriction wins over playback state, so a restricted model shows the disabled
                // caption whether or not it is playing.
                if (!IsReadAloudRestricted)
                    return IsPlaying
                        ? OurResources.PanelMenuStopReadingAloud
                        : OurResources.PanelMenuReadAloud;
                else
                    return OurResources.PanelMenuReadAloudDisabled;
            }
        }

        public ObservableCollection<ResourceNarratorInfo> ResourceNarrators
        {
            get
            {
                VerifyAccess();
                return m_resourceNarrators;
            }
        }

        public ResourceNarratorInfo SelectedNarrator
        {
            get
            {
                VerifyAccess();
                return m_selectedNarrator;
            }
            set
            {
                // A null assignment is ignored, so this setter can never clear the selection; only
                // OnAvailableNarratorsChanged sets it to null. ShowWordIndicator is re-raised when
                // the selection changes because its getter depends on the selected narrator.
                if (value != null && SetPropertyField(SelectedNarratorProperty, value, ref m_selectedNarrator))
                {
                    RaisePropertyChanged(ShowWordIndicatorProperty);
                }
            }
        }

        public bool TrySelectNarrator(string resourceId)
        {
            ResourceNarratorInfo narrator;

            // If no narrator has this ResourceId, the current selection is left as it is and false
            // is returned.
            if (m_resourceNarrators.TryFirst(x => x.ResourceId == resourceId, out narrator))
            {
                SelectedNarrator = narrator;
                return true;
            }

            return false;
        }

        public bool ShowWordIndicator
        {
            get
            {
                VerifyAccess();
                // The result is false whenever there is no selected narrator or its ResourceId is
                // null, even if the stored flag is true.
                return m_showWordIndicator && SelectedNarrator != null && SelectedNarrator.ResourceId != null;
            }
            set
            {
                SetPropertyField(ShowWordIndicatorProperty, value, ref m_showWordIndicator);
            }
        }

        public void ToggleShowWordIndicator()
        {
            // This negates the effective value rather than the stored flag, so with no narrator
            // selected it sets the flag to true.
            ShowWordIndicator = !ShowWordIndicator;
        }

        public int PlaybackRate
        {
            get
            {
                VerifyAccess();
                return m_playbackRate;
            }
            set
            {
                // The rate reaches the derived class only when the stored value changes. No range
                // check is made here.
                if (SetPropertyField(PlaybackRateProperty, value, ref m_playbackRate))
                {
                    SetPlaybackRateCore(value);
                }
            }
        }

        public void SkipBackward()
        {
            SkipBackwardCore();
        }

        public bool ResourceHasPartialAudio
        {
            get;
            set;
        }

        /// <summary>
        /// Each accessor checks access before changing the protected delegate field.
        /// </summary>
        public event EventHandler<GenericEventArgs<bool>> IsPlayingChanged
        {
            add
            {
                VerifyAccess();
                m_fnIsPlayingChanged += value;
            }

            remove
            {
                VerifyAccess();
                m_fnIsPlayingChanged -= value;
            }
        }

        public event EventHandler EndingPlayback
        {
            add
            {
                VerifyAccess();
                m_fnEndingPlayback += value;
            }

            remove
            {
                VerifyAccess();
                m_fnEndingPlayback -= value;
            }
        }

        public event EventHandler ResumePlayback
        {
            add
            {
                VerifyAccess();
                m_fnResumePlayback += value;
            }

            remove
            {
                VerifyAccess();
                m_fnResumePlayback -= value;
            }
        }

        public void InitializeBookNarratorItems(LibraryCatalog libraryCatalog, bool allowBuiltInNarration, DataTypeReference reference, bool workingOnline)
        {
            InitializeBookNarratorItemsCore(libraryCatalog, allowBuiltInNarration, reference, workingOnline);
        }

        /// <summary>
        /// An empty range returns "" and leaves actualReadRange equal to the input. For a
        /// 1200-character range whose first block ends at character 300, actualReadRange is
        /// shortened to those 300 characters. When the first block is longer than the input, the
        /// whole input is kept.
        /// </summary>
        protected string GetTextToSpeechText(ResourceTextRange textRangeToRead, out ResourceTextRange actualReadRange)
        {
            actualReadRange = textRangeToRead;
            if (!textRangeToRead.IsEmpty)
            {
                ResourceTextRange read;

                if (textRangeToRead.IndexedLength >= c_articleCharacterLimit)
                {
                    read = textRangeToRead.Start.Move(ResourceTextUnit.Block, 1);

                    // A zero-length block falls back to the next 50 words from the start.
                    if (read.IndexedLength == 0)
                        read = textRangeToRead.Start.Move(ResourceTextUnit.Word, 50);

                    if (textRangeToRead.End.CompareTo(read.End) > 0)
                    {
                        actualReadRange = textRangeToRead.Start.Union(read.End);
                    }

                    // If the shortened range is still empty, it is moved by one word so that
                    // something is read.
                    if (actualReadRange.IndexedLength == 0)
                        actualReadRange = actualReadRange.Move(ResourceTextUnit.Word, 1);
                }

                // Default list of fields to exclude: transnote and crossref
                RichTextFilter richTextFilter = new RichTextExcludeFieldsFilter
                {
                    Fields = { "transnote", "crossref" }
                };

                // Find a field which has "bible" available
                // Only include the fields that match
                var richText = actualReadRange.GetRichTextContent(WorkState.ToDo);
                // When any field carries "bible", the exclusion filter and an inclusion filter for
                // "bible" are applied together through a chain. Otherwise only the exclusion
                // filter runs.
                if (richText.OfType<RichTextField>().Any(e => e.Fields.Contains("bible")))
                {
                    richTextFilter = new RichTextFilterChain
                    {
                        Filters =
                        {
                            richTextFilter,
                            new RichTextIncludeFieldsFilter
                            {
                                Fields = { "bible" }
                            }
                        }
                    };
                }

                // Execute the filter
                string text = RichTextToPlainText.Convert(CleanRichText(richTextFilter.Execute(richText)));

                // CleanRichText runs on the filtered elements before conversion, so superscripts,
                // references and bullets are handled at run level before the final regex pass.
                return CleanPlainText(text);
            }

            return "";
        }

        /// <summary>
        /// The text is trimmed, and then each replacement is run over the output of the previous
        /// one through Aggregate.
        /// </summary>
        protected virtual string CleanPlainText(string text)
        {
            string newText = text.Trim();
            return s_replacements.Aggregate(newText,
                (current, replacement) => Regex.Replace(current, replacement.Match, replacement.Replace));
        }

        /// <summary>
        /// This is a lazy iterator that changes the runs in place as they are yielded, so the
        /// caller's element objects are altered. Superscript and subscript runs are blanked. The
        /// first run after a link element has its punctuation spelled out, so "3:16-18" becomes "3
        /// 16 through 18" and "1,4" becomes "1 and 4". The flag is then cleared, so only one run is
        /// affected.
        /// </summary>
        protected virtual IEnumerable<RichTextElement> CleanRichText(IEnumerable<RichTextElement> seqRichText)
        {
            bool flagStartReading = false;

            foreach (RichTextElement element in seqRichText)
            {
                RichTextRun run = element as RichTextRun;

                if (run != null
                && (run.FontVariant == RichTextFontVariant.Superscript || run.FontVariant == RichTextFontVariant.Subscript))
                {
                    run.Text = "";
                }

                if (run != null && flagStartReading)
                {
                    run.Text = run.Text.Replace(":", " ");
                    run.Text = run.Text.Replace(",", " and ");
                    run.Text = run.Text.Replace("-", " through ");
                    run.Text = run.Text.Replace("–", " through ");
                    flagStartReading = false;
                }

                if (run != null)
                {
                    run.Text = StringUtility.Join(run.Text.Split(s_bullets), ",");
                }

                // The link is tested after its own run processing, so the spelling-out applies to
                // the next run, not to the link itself.
                if (RichTextUtility.IsLink(element))
                {
                    flagStartReading = true;
                }

                yield return element;
            }
        }

        void OnAvailableNarratorsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to a non-empty list selects the first narrator, replacing an earlier
            // choice.
            if (m_resourceNarrators.Count != 0)
            {
                SelectedNarrator = m_resourceNarrators.First();
            }
            else
            {
                // The field is written directly, bypassing the setter's null guard, so that an
                // empty list clears the selection.
                if (SetPropertyField(SelectedNarratorProperty, (ResourceNarratorInfo) null, ref m_selectedNarrator))
                    RaisePropertyChanged(ShowWordIndicatorProperty);
            }
        }

        public virtual void Dispose()
        {
            // EndingPlayback is raised before the handler is detached. Removing a new delegate
            // instance works because delegates compare equal by target and method.
            EventHandlerUtility.Raise(m_fnEndingPlayback, this);
            m_resourceNarrators.CollectionChanged -= new NotifyCollectionChangedEventHandler(OnAvailableNarratorsChanged);
        }
    }
}
