/*
 * Two property bags describe one item sent to the target application. SendToProclaimData is what
 * the send methods fill and what ToDataObject turns into a data object. SendToProclaimDataDto
 * holds the same fields without ImageData but with UserCredentials, and it is saved as JSON when
 * no installation is found; image bytes are written to their own file instead.
 */
using System;
using System.Collections.ObjectModel;

namespace Sytato.Utility.Windows
{
    public class SendToProclaimData
    {
        public DateTime SentTime { get; set; }
        public string DataFormatName { get; set; }
        public string Title { get; set; }
        public string RichTextXml { get; set; }
        public string Reference { get; set; }
        public string BibleId { get; set; }
        public string AbbreviatedTitle { get; set; }
        public string MediaId { get; set; }
        public ReadOnlyDictionary<string, string> TextFields { get; set; }
        public byte[] ImageData { get; set; }
    }

    public class SendToProclaimDataDto
    {
        public DateTime SentTime { get; set; }
        public string DataFormatName { get; set; }
        public string Title { get; set; }
        public string RichTextXml { get; set; }
        public string Reference { get; set; }
        public string BibleId { get; set; }
        public string AbbreviatedTitle { get; set; }
        public string MediaId { get; set; }
        public ReadOnlyDictionary<string, string> TextFields { get; set; }
        public SendToProclaimUtility.UserCredentials UserCredentials { get; set; }
    }
}
