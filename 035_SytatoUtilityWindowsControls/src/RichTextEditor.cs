using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// A RichTextBox that tells its toolbar and subclasses what happens in it: PropertiesRefreshed after the selection
    /// or the text changes; DataPasted before pasted or dropped data goes in, then ProcessPastedContentCore over the
    /// content that went in; the CreateHyperlink, ChangeFontFamily and ChangeFontSize
    /// routed events the toolbar listens for (raised by nothing here). It handles RichTextEditorCommands' selection colour commands.
    /// </summary>
    public class RichTextEditor : RichTextBox
    {
        public static readonly RoutedEvent DataPastedRoutedEvent = EventManager.RegisterRoutedEvent("DataPasted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RichTextEditor));
        public static readonly RoutedEvent CreateHyperlinkRoutedEvent = EventManager.RegisterRoutedEvent("CreateHyperlink", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RichTextEditor));
        public static readonly RoutedEvent ChangeFontFamilyRoutedEvent = EventManager.RegisterRoutedEvent("ChangeFontFamily", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RichTextEditor));
        public static readonly RoutedEvent ChangeFontSizeRoutedEvent = EventManager.RegisterRoutedEvent("ChangeFontSize", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RichTextEditor));

        /// <summary>
        /// The font sizes the editor offers; pasted content is clamped between the smallest and the largest.
        /// </summary>
        public static readonly DependencyProperty FontSizesProperty = DependencyPropertyUtility.Register<ReadOnlyCollection<double>, RichTextEditor>("FontSizes",
            Array.AsReadOnly(new double[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 }));

        public RichTextEditor()
        {
            DataObject.AddPastingHandler(this, RichTextEditor_Pasting);
            // Handled events too: the paste or drop itself is done by the RichTextBox's class handlers, which run first.
            AddHandler(CommandManager.ExecutedEvent, new ExecutedRoutedEventHandler(RichTextEditor_Executed), true);
            AddHandler(DragDrop.DropEvent, new DragEventHandler((s, e) => FinishPaste()), true);
            CommandBindings.Add(new CommandBinding(RichTextEditorCommands.SetSelectionForegroundCommand, (s, e) => ApplySelectionBrush(TextElement.ForegroundProperty, e.Parameter)));
            CommandBindings.Add(new CommandBinding(RichTextEditorCommands.SetSelectionBackgroundCommand, (s, e) => ApplySelectionBrush(TextElement.BackgroundProperty, e.Parameter)));
        }

        /// <summary>
        /// Raised after the selection or the text changed, so that the properties shown for the selection can be read
        /// again.
        /// </summary>
        public event EventHandler PropertiesRefreshed;

        /// <summary>
        /// The settings for converting the editor's text elements to rich text; their reverse settings convert rich
        /// text that goes into the editor.
        /// </summary>
        public TextElementsToRichTextSettings TextElementsToRichTextSettings { get; set; } = new TextElementsToRichTextSettings();

        public ReadOnlyCollection<double> FontSizes
        {
            get { return (ReadOnlyCollection<double>)GetValue(FontSizesProperty); }
            set { SetValue(FontSizesProperty, value); }
        }

        /// <summary>
        /// Called after a paste or a drop with the range of the content that went in and the text elements that start
        /// within it.
        /// </summary>
        protected virtual void ProcessPastedContentCore(TextPointer startTextPointer, TextPointer endTextPointer, ReadOnlyCollection<TextElement> pastedTextElements)
        {
        }

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            base.OnSelectionChanged(e);
            OnPropertiesRefreshed();
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            OnPropertiesRefreshed();
        }

        void OnPropertiesRefreshed()
        {
            EventHandler handler = PropertiesRefreshed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        void RichTextEditor_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            TextPointer tpFirst = Document.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
            TextPointer tpLast = Document.ContentEnd.GetInsertionPosition(LogicalDirection.Backward);
            bool bIsReplacingAllContent = Selection.Start.CompareTo(tpFirst) <= 0 && Selection.End.CompareTo(tpLast) >= 0;
            RaiseEvent(new RichTextEditorDataPastedEventArgs(DataPastedRoutedEvent, e.DataObject, bIsReplacingAllContent));

            // The start keeps backward gravity and the end forward gravity, so that both stay outside the content that
            // replaces the selection.
            m_tpPasteStart = Selection.Start.GetPositionAtOffset(0, LogicalDirection.Backward);
            m_tpPasteEnd = Selection.End.GetPositionAtOffset(0, LogicalDirection.Forward);
        }

        void RichTextEditor_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
                FinishPaste();
        }

        void FinishPaste()
        {
            TextPointer tpStart = m_tpPasteStart;
            TextPointer tpEnd = m_tpPasteEnd;
            m_tpPasteStart = null;
            m_tpPasteEnd = null;

            // Nothing went in, or no paste was started.
            if (tpStart == null || tpStart.CompareTo(tpEnd) >= 0)
                return;

            ProcessPastedContentCore(tpStart, tpEnd, RichTextEditorUtility.GetTextElementsStartingWithin(tpStart, tpEnd));
        }

        void ApplySelectionBrush(DependencyProperty property, object parameter)
        {
            // A colour sets the brush; any other parameter (the toolbar's clear behaviors pass the editor) takes it off:
            // no background, and the editor's own foreground.
            Color32? color = parameter as Color32?;
            object value = color.HasValue ? new SolidColorBrush(ColorUtility.ToColor(color.Value)) : property == TextElement.ForegroundProperty ? Foreground : null;
            Selection.ApplyPropertyValue(property, value);
        }

        TextPointer m_tpPasteStart;
        TextPointer m_tpPasteEnd;
    }
}
