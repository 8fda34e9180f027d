/*
 * Converts a SendToProclaimData into the two shapes the sending code needs: a DTO with user
 * credentials for the JSON file written when no installation exists, and a WPF IDataObject. In the
 * data object, the format name selects which fields are packed. Some formats store a raw value,
 * while others join named fields into one string through ParametersDictionary.
 */
using System.Windows;

namespace Sytato.Utility.Windows
{
    public static class SendToProclaimDataUtility
    {
        /// <summary>
        /// These key names are written into the ParametersDictionary strings that ToDataObject
        /// builds, so changing any of them changes the text placed in the data object.
        /// </summary>
        private const string c_bibleReferenceKey = "BibleReference";
        private const string c_bibleIdKey = "BibleId";
        private const string c_abbreviatedTitleKey = "AbbreviatedTitle";
        private const string c_contentTitleKey = "Title";
        private const string c_contentRichTextKey = "Content";
        private const string c_mediaIdKey = "MediaId";

        /// <summary>
        /// Copies every field except ImageData, which the DTO lacks, and attaches the given
        /// credentials, which may be null. TextFields is assigned by reference, so the DTO and the
        /// source share one dictionary.
        /// </summary>
        public static SendToProclaimDataDto ToSendToProclaimDto(this SendToProclaimData data, SendToProclaimUtility.UserCredentials userCredentials)
        {
            return new SendToProclaimDataDto
            {
                AbbreviatedTitle = data.AbbreviatedTitle,
                BibleId = data.BibleId,
                DataFormatName = data.DataFormatName,
                MediaId = data.MediaId,
                Reference = data.Reference,
                RichTextXml = data.RichTextXml,
                SentTime = data.SentTime,
                TextFields = data.TextFields,
                Title = data.Title,
                UserCredentials = userCredentials,
            };
        }

        /// <summary>
        /// The switch on DataFormatName decides what is stored under that same format name: image
        /// bytes, the rich text XML string, or a ParametersDictionary string for titled text, Bible
        /// references and visual copies.
        /// </summary>
        public static IDataObject ToDataObject(this SendToProclaimData data)
        {
            var dataObject = new DataObject();
            switch (data.DataFormatName)
            {
                case SendToProclaimUtility.ImageDataFormatName:
                    dataObject.SetData(data.DataFormatName, data.ImageData);
                    break;

                case SendToProclaimUtility.RichTextDataFormatName:
                    dataObject.SetData(data.DataFormatName, data.RichTextXml);
                    break;

                case SendToProclaimUtility.RichTextDataWithTitleFormatName:
                    // The array lists keys and values alternately, title first and then content.
                    var contentValueDictionary = new ParametersDictionary(new[]
                    {
                        c_contentTitleKey, data.Title,
                        c_contentRichTextKey, data.RichTextXml,
                    });

                    dataObject.SetData(data.DataFormatName, contentValueDictionary.ToString());
                    break;

                case SendToProclaimUtility.BibleReferenceDataFormatName:
                    var referenceValueDictionary = new ParametersDictionary(new[]
                    {
                        c_bibleReferenceKey, data.Reference,
                        c_bibleIdKey, data.BibleId,
                        c_abbreviatedTitleKey, data.AbbreviatedTitle
                    });

                    dataObject.SetData(data.DataFormatName, referenceValueDictionary.ToString());
                    break;

                case SendToProclaimUtility.VisualCopyDataFormatName:
                    // Copying leaves data.TextFields unchanged. The initializer calls Add, so this
                    // line throws if TextFields is null or already has a MediaId key.
                    var fieldDictionary = new System.Collections.Generic.Dictionary<string, string>(data.TextFields)
                    {
                        {c_mediaIdKey, data.MediaId},
                    };

                    var textValueDictionary = new ParametersDictionary(fieldDictionary);
                    dataObject.SetData(data.DataFormatName, textValueDictionary.ToString());
                    break;

                default:
                    // A format name not listed above stores the SendToProclaimData object itself.
                    dataObject.SetData(data.DataFormatName, data);
                    break;
            }

            return dataObject;
        }
    }
}
