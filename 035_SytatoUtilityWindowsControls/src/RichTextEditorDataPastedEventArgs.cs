/*
 * Routed event arguments that carry the pasted data and whether the paste replaces the whole
 * content.
 */
using System.Windows;

namespace Sytato.Utility.Windows.Controls
{
    public sealed class RichTextEditorDataPastedEventArgs : RoutedEventArgs
    {
        public RichTextEditorDataPastedEventArgs(RoutedEvent routedEvent, IDataObject data, bool bIsReplacingAllContent) : base(routedEvent)
        {
            DataObject = data;
            IsReplacingAllContent = bIsReplacingAllContent;
        }

        /// <summary>
        /// Both properties are set only by the constructor, so handlers cannot change them.
        /// </summary>
        public IDataObject DataObject { get; private set; }
        public bool IsReplacingAllContent { get; private set; }
    }
}
