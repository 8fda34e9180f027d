/*
 * Extends the base rich text editor with hyperlink handling: it turns typed or pasted text into
 * links, lets a caller edit the target of the link under the selection, and adds a citation link
 * when a resource range is pasted. The static key handler runs link detection when Space or Return
 * is pressed and deletes a link on Backspace. The properties refresh writes
 * SelectionHyperlinkTarget to mirror the selected link, while a write from outside it retargets,
 * removes or creates a link. The DataPasted handler stores a citation and its URI, which
 * ProcessPastedContentCore adds to the next paste. The detection data types and start-token
 * detectors are built lazily from the settings and dropped whenever the settings change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Controls
{
    public class DigitalLibraryRichTextEditor : RichTextEditor
    {
        /// <summary>
        /// The change callback clears both lazily built detection caches, so the next access
        /// rebuilds them from the new settings.
        /// </summary>
        public static readonly DependencyProperty RichTextEditorSettingsProperty = DependencyPropertyUtility.Register<RichTextEditorSettings, DigitalLibraryRichTextEditor>("RichTextEditorSettings", (RichTextEditorSettings)null, e => e.RichTextEditor_RichTextEditorSettingsChanged);
        /// <summary>
        /// The change callback edits the document only when the value is not being written by the
        /// properties refresh.
        /// </summary>
        public static readonly DependencyProperty SelectionHyperlinkTargetProperty = DependencyPropertyUtility.Register<String, DigitalLibraryRichTextEditor>("SelectionHyperlinkTarget", (String)null, x => x.RichTextEditor_SelectionHyperlinkTargetChanged);

        // the rich text 
        ReadOnlyCollection<RichTextElement> m_citation;

        // refreshed properties
        readonly Scoped<bool> m_sbPropertiesRefreshed = new Scoped<bool>();

        // hyperlink detection
        Dictionary<string, List<DataTypeFormatInfo>> m_dictDetectors;
        ReadOnlyCollection<DataType> m_listDetectionDataTypes;

        // properties
        Hyperlink m_hyperlinkSelected;

        // paste logic
        Uri m_pastedUri;

        /// <summary>
        /// Static, so it is shared by every editor instance; it holds the formatting captured at
        /// Space or Return until the next keystroke reapplies it.
        /// </summary>
        static RichTextTextPropertiesCopier s_StoredProperties;

        public DigitalLibraryRichTextEditor()
        {
            PropertiesRefreshed += DigitalLibraryRichTextEditor_PropertiesRefreshed;
            AddHandler(RichTextEditor.DataPastedRoutedEvent, new RoutedEventHandler(DigitalLibararyRichTextEditor_DataPasted));
        }

        public RichTextEditorSettings RichTextEditorSettings
        {
            get { return (RichTextEditorSettings)GetValue(RichTextEditorSettingsProperty); }
            set { SetValue(RichTextEditorSettingsProperty, value); }
        }

        public String SelectionHyperlinkTarget
        {
            get { return (String)GetValue(SelectionHyperlinkTargetProperty); }
            set { SetValue(SelectionHyperlinkTargetProperty, value); }
        }

        /// <summary>
        /// Set at the end of every KeyDown, including keys that were already handled.
        /// </summary>
        internal Key LastKey { get; set; }

        internal IDictionary<String, List<DataTypeFormatInfo>> Detectors
        {
            // Built on first use and set back to null when the settings change.
            get { return m_dictDetectors ?? (m_dictDetectors = CreateDetectors()); }
        }

        IEnumerable<DataType> DetectionDataTypes
        {
            get { return m_listDetectionDataTypes ?? (m_listDetectionDataTypes = CreateDetectionDataTypes()); }
        }

        // utilities

        static Boolean IsElementStartOrEnd(TextPointerContext context)
        {
            return context == TextPointerContext.ElementStart || context == TextPointerContext.ElementEnd;
        }

        /// <summary>
        /// Moves to the insertion position in the given direction, steps past element start and end
        /// tags, and returns the parent of the first position that has content there, or null if it
        /// runs off the document.
        /// </summary>
        static DependencyObject GetElementOfNextCharacter(TextPointer tp, LogicalDirection direction)
        {
            TextPointer tpPrevious = tp.GetInsertionPosition(direction);
            while (tpPrevious != null && IsElementStartOrEnd(tpPrevious.GetPointerContext(direction)))
            {
                tpPrevious = tpPrevious.GetNextContextPosition(direction);
            }

            return tpPrevious == null ? null : tpPrevious.Parent;
        }

        #region key handling

        /// <summary>
        /// Called for every keystroke through the class handler, including keys already marked
        /// handled. Stored properties are applied only on a keystroke after they were captured. For
        /// example, pressing Space captures properties with the flag false, so nothing is applied;
        /// a following "a" sees the flag true, applies them at the selection start and clears them.
        /// A second Space instead replaces the stored properties and applies the new ones at once.
        /// </summary>
        static void DigitalLibraryRichTextEditor_KeyDown(Object sender, KeyEventArgs e)
        {
            // hyperlinks
            DigitalLibraryRichTextEditor editor = (DigitalLibraryRichTextEditor)sender;

            // detect whether the stored text properties need to be applied after the keystroke
            Boolean obSetDefaultTextProperties = s_StoredProperties != null;

            if (e.Key == Key.Space || e.Key == Key.Return)
            {
                // save the character formatting directly behind the text pointer if the space or return key has been pressed
                s_StoredProperties = RichTextEditorHyperlinkUtility.DetectHyperlinks(editor, editor.Selection.Start);
            }
            else if (e.Key == Key.Back && editor.Selection.IsEmpty)
            {
                // Backspace with a collapsed caret may delete a whole adjacent hyperlink; marking
                // the event handled then keeps the default single-character delete from running as
                // well.
                if (RichTextEditorHyperlinkUtility.TryDeleteAdjacentHyperlink(e, editor, editor.Selection.Start))
                {
                    e.Handled = true;
                }
            }

            // set default text attributes as they can't be defined inside a changed block
            if (obSetDefaultTextProperties)
            {
                if (s_StoredProperties != null)
                {
                    s_StoredProperties.SetProperties(editor.Selection.Start.Parent);
                    s_StoredProperties = null;
                }
            }

            // LastKey records every key, whichever branch ran.
            editor.LastKey = e.Key;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The handler is registered on the DigitalLibraryRichTextEditor type and also receives key events
        /// that were already marked handled, so it runs for every keystroke.
        /// </summary>
        static DigitalLibraryRichTextEditor()
        {
            // register for key events
            EventManager.RegisterClassHandler(typeof(DigitalLibraryRichTextEditor), KeyDownEvent, new KeyEventHandler(DigitalLibraryRichTextEditor_KeyDown), true);
        }

        #endregion

        #region Detection

        /// <summary>
        /// Never returns null: a missing settings object or data type list gives an empty
        /// collection, so the detectors and reference parsing simply find nothing.
        /// </summary>
        ReadOnlyCollection<DataType> CreateDetectionDataTypes()
        {
            ReadOnlyCollection<DataType> listDetectionDataTypes = RichTextEditorSettings == null ? null : RichTextEditorSettings.AutoHyperlinkDataTypes;
            listDetectionDataTypes = listDetectionDataTypes ?? ListUtility.CreateReadOnlyCollection<DataType>();
            return listDetectionDataTypes;
        }

        /// <summary>
        /// Asks each data type for its current-culture format info and groups the infos by every
        /// valid start token they report. One format info may appear under several tokens, and one
        /// token may list several infos, kept in data type order.
        /// </summary>
        Dictionary<String, List<DataTypeFormatInfo>> CreateDetectors()
        {
            var dictDetectors = new Dictionary<String, List<DataTypeFormatInfo>>();

            IEnumerable<IGrouping<String, DataTypeFormatInfo>> listGroups =
                from dataType in DetectionDataTypes
                let formatInfo = dataType.GetFormatInfo(Culture.Current)
                from strToken in formatInfo.GetValidStartTokens()
                group formatInfo by strToken
                    into g
                    select g;

            foreach (IGrouping<String, DataTypeFormatInfo> grouping in listGroups)
            {
                // Grouping keys are distinct, so Add does not meet a duplicate key.
                dictDetectors.Add(grouping.Key, grouping.ToList());
            }

            return dictDetectors;
        }

        #endregion        

        #region SelectedProperties Event Handling

        /// <summary>
        /// Finds the hyperlink around each end of the selection and publishes its target as text
        /// while the refreshed flag is set.
        /// </summary>
        void DigitalLibraryRichTextEditor_PropertiesRefreshed(Object sender, EventArgs e)
        {
            using (m_sbPropertiesRefreshed.SetValue(true))
            {
                // get hyperlinks of selection start / end
                Hyperlink hyperlinkStart = Sytato.Utility.Windows.VisualTreeUtility.FindAncestorOrSelf<Hyperlink>(GetElementOfNextCharacter(Selection.Start, LogicalDirection.Forward));
                // The end uses the backward direction, so it looks at the character before the
                // selection end.
                Hyperlink hyperlinkEnd = Sytato.Utility.Windows.VisualTreeUtility.FindAncestorOrSelf<Hyperlink>(GetElementOfNextCharacter(Selection.End, LogicalDirection.Backward));

                // if an hyperlink exists, refresh the property
                m_hyperlinkSelected = Selection.IsEmpty
                                    ? hyperlinkStart ?? hyperlinkEnd
                                    : hyperlinkStart == hyperlinkEnd
                                        ? hyperlinkStart
                                        : null;

                if (m_hyperlinkSelected == null)
                {
                    SelectionHyperlinkTarget = null;
                }
                else
                {
                    // A reference URI is shown as its short editable rendering. Any other target
                    // is shown as its absolute URI, and a relative or missing target is shown as
                    // null.
                    LorvinixRefUri lorvinixRefUri = LorvinixRefUri.TryCreate(m_hyperlinkSelected.NavigateUri);
                    if (lorvinixRefUri != null)
                    {
                        SelectionHyperlinkTarget = lorvinixRefUri.Reference.RenderCurrentCulture(DataTypeRenderStyle.EditableShort);
                    }
                    else
                    {
                        SelectionHyperlinkTarget = m_hyperlinkSelected.NavigateUri.IfNotNull(x => x.IsAbsoluteUri ? x.AbsoluteUri : null);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Retargets the selected link by first clearing its URI and running the settings' delete
        /// commands. New text is parsed as a data type reference first and as a URI second, and the
        /// converter then runs. If the new text is empty or does not parse, the link stays without
        /// a URI and is deleted.
        /// </summary>
        void RichTextEditor_SelectionHyperlinkTargetChanged(String targetOld, String targetNew)
        {
            if(!m_sbPropertiesRefreshed.Value)
            {
                // need to change target of selected hyperlink
                if(m_hyperlinkSelected != null)
                {         
                    m_hyperlinkSelected.NavigateUri = null;
                    // uninit hyperlink
                    if(RichTextEditorSettings != null && RichTextEditorSettings.DeleteHyperlinkAppCommands != null)
                    {
                        RichTextEditorSettings.DeleteHyperlinkAppCommands(m_hyperlinkSelected);
                    }
                    if(!String.IsNullOrEmpty(targetNew))
                    {
                        // update the target when it is valid
                        DataTypeReference dataTypeReference = ParseReference(targetNew);
                        m_hyperlinkSelected.NavigateUri = dataTypeReference == null ? RichTextEditorUtility.TryCreateRichTextUri(targetNew) : new LorvinixRefUri(dataTypeReference).Uri;
                        
                        // init hyperlink
                        if(RichTextEditorSettings != null && RichTextEditorSettings.HyperlinkConverter != null)
                        {
                            RichTextEditorSettings.HyperlinkConverter(m_hyperlinkSelected);
                        }
                    }

                    // remove the hyperlink if it is no longer valid
                    if (m_hyperlinkSelected.NavigateUri == null)
                    {
                        // The deletion runs inside a change block.
                        using (DeclareChangeBlock())
                        {
                            RichTextEditorHyperlinkUtility.DeleteHyperlink(m_hyperlinkSelected);
                        }
                    }
                }
                else if(!String.IsNullOrEmpty(targetNew) && !Selection.IsEmpty)
                {
                    DataTypeReference dataTypeReference = ParseReference(targetNew);
                    if(dataTypeReference != null)
                    {
                        // Returning here keeps the same text from also being inserted as a plain
                        // URI link.
                        new RichTextEditorHyperlinkUtility.DetectedReference(Selection.Start, Selection.End, dataTypeReference).Insert(this);
                        return;

                    }

                    // try creating as uri
                    Uri uri = RichTextEditorUtility.TryCreateRichTextUri(targetNew);
                    if(uri != null)
                    {
                        new RichTextEditorHyperlinkUtility.DetectedUri(Selection.Start, Selection.End, uri).Insert(this);
                    }
                }
            }
        }

        // pasting

        protected override void ProcessPastedContentCore(TextPointer startTextPointer, TextPointer endTextPointer, ReadOnlyCollection<TextElement> pastedTextElements)
        {
            // Appends the pending citation, inserts links detected in the pasted range, and then
            // transforms and filters the pasted elements, all as one change block.
            using (DeclareChangeBlock())
            {
                var listPasted = pastedTextElements.ToList();

                if (m_citation != null)
                {
                    // The citation is placed at the caret's forward insertion position, inside a
                    // span that starts and ends with a line break.
                    var tpInsert = CaretPosition.GetInsertionPosition(LogicalDirection.Forward);
                    var spanRoot = new Span(new LineBreak(), tpInsert);
                    var span = new Span();
                    RichTextToTextElements.Convert(m_citation, span.Inlines, TextElementsToRichTextSettings.ReverseSettings);
                    // When the paste ends inside a hyperlink, the citation is added as a plain
                    // span rather than as a second hyperlink.
                    var hyperlinkAncestor = endTextPointer.Parent.FindAncestor<Hyperlink>();
                    if(hyperlinkAncestor==null)
                    {
                        var hyperlink = new Hyperlink(span);
                        hyperlink.NavigateUri = m_pastedUri;
                        spanRoot.Inlines.Add(hyperlink);
                        
                        // convert hyperlink
                        if(RichTextEditorSettings.HyperlinkConverter != null)
                        {
                            RichTextEditorSettings.HyperlinkConverter(hyperlink);
                        }
                    }
                    else
                    {
                        spanRoot.Inlines.Add(span);
                    }
                    spanRoot.Inlines.Add(new LineBreak());
                    // Adding the citation span to the pasted list makes the transform and filter
                    // steps below process it too.
                    listPasted.Add(spanRoot);
                }

                // detect hyperlinks in pasted content
                ReadOnlyCollection<RichTextEditorHyperlinkUtility.DetectedLink> detectedLinks = RichTextEditorHyperlinkUtility.DetectOnPaste(startTextPointer, endTextPointer, Detectors);
                foreach (RichTextEditorHyperlinkUtility.DetectedLink detectedLink in detectedLinks)
                {
                    detectedLink.Insert(this);
                }

                // transform and filters
                RichTextEditorUtility.Transform(listPasted, this);
                RichTextEditorUtility.Filter(listPasted, this);
            }
        }

        // an resource data block has been pasted
        void DigitalLibararyRichTextEditor_DataPasted(Object sender, RoutedEventArgs routedEventArgs)
        {
            // reset
            m_citation = null;
            m_pastedUri = null;
            
            // settings
            var convertResourcePositionToUri = RichTextEditorSettings == null ? null : RichTextEditorSettings.ConvertResourcePositionToUri;
            if(convertResourcePositionToUri == null)
            {
                return;
            }

            // get event args
            var dataEventArgs = routedEventArgs as RichTextEditorDataPastedEventArgs;
            if (dataEventArgs == null)
            {
                return;
            }

            // resource drop data retrieved
            var resourceTextRangeDropData = dataEventArgs.DataObject.GetData<ResourceTextRangeDropData>();
            if (resourceTextRangeDropData == null)
            {
                return;
            }

            // rich text retrieved as xml
            var strRichTextXml = dataEventArgs.DataObject.GetData("Sytato.DigitalLibrary.RichText") as string;
            if (strRichTextXml == null)
            {
                return;
            }

            // deserialize
            var richText = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(strRichTextXml);

            // look for citation
            foreach (var footnote in richText.OfType<RichTextFootnote>())
            {
                // IsCitation is nullable; only an explicit true marks the citation, and only the
                // first such footnote is used.
                if (footnote.IsCitation != null && footnote.IsCitation.Value)
                {
                    m_citation = footnote.RichText;
                    m_pastedUri = convertResourcePositionToUri(resourceTextRangeDropData.ResourceId, resourceTextRangeDropData.SavedTextRange);
                    break;
                }
            }
        }

        /// <summary>
        /// Dropping the caches makes Detectors and DetectionDataTypes rebuild on their next access.
        /// </summary>
        void RichTextEditor_RichTextEditorSettingsChanged(RichTextEditorSettings settingsOld, RichTextEditorSettings settingsNew)
        {
            m_dictDetectors = null;
            m_listDetectionDataTypes = null;
        }

        /// <summary>
        /// Returns the reference from the first detection data type, in settings order, whose
        /// current-culture format info parses the text flexibly. It returns null when none of them
        /// parses it or when no data types are configured.
        /// </summary>
        DataTypeReference ParseReference(string strReference)
        {
            DataTypeReference dataTypeReference = null;
            foreach(DataType dataType in DetectionDataTypes)
            {
                dataTypeReference = dataType.CurrentCultureFormatInfo.ParseReference(strReference, ParseReferenceSettings.Flexible);
                if(dataTypeReference != null)
                {
                    break;
                }
            }
            return dataTypeReference;
        }
    }
}
