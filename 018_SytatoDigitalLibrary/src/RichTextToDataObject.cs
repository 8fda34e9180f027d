/*
 * Packages a list of rich-text elements as a WPF DataObject that holds the same content three
 * ways: RTF, plain text, and the library's XML under DigitalLibraryRichText.DataFormatName, so a
 * paste target can pick a format it understands. CopyToClipboard builds that object with
 * WorkState.None and returns the success flag from ClipboardUtility.TrySetDataObject.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using System.Windows;

namespace Sytato.DigitalLibrary
{
    public static class RichTextToDataObject
    {
        public static DataObject Convert(ReadOnlyCollection<RichTextElement> listRichText, IWorkState state)
        {
            var data = new DataObject();

            // add rtf data type
            data.SetText(RichTextToRtf.Convert(listRichText, state), TextDataFormat.Rtf);

            // Add plain-text data
            data.SetText(RichTextToPlainText.Convert(listRichText));

            // add native rich text data type
            data.SetData(DigitalLibraryRichText.DataFormatName, DigitalLibraryRichText.Serializer.WriteRichTextToXml(listRichText));
            return data;
        }

        public static bool CopyToClipboard(ReadOnlyCollection<RichTextElement> listRichText)
        {
            return ClipboardUtility.TrySetDataObject(Convert(listRichText, WorkState.None), true);
        }
    }
}
