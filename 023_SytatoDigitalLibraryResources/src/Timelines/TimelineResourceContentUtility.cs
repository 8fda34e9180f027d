/*
 * Converts the child nodes of an XML element into one read-only list of legacy rich-text elements,
 * joining the output of Ldls3XhtmlToRichText for each child in document order.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;
    using Sytato.DigitalLibrary.RichText;
    using Sytato.Utility;
    using LegacyRichText = Sytato.RichText;

    internal static class TimelineResourceContentUtility
    {
        /// <summary>
        /// Shared by every call, so link references are supported for all content converted here.
        /// </summary>
        private static readonly Ldls3XhtmlToRichTextSettings s_settings = new Ldls3XhtmlToRichTextSettings
        {
            SupportLinkReferences = true
        };

        public static ReadOnlyCollection<LegacyRichText.RichTextElement> ConvertLdls3XhtmlContent(XElement elemParent)
        {
            var listContent = new List<LegacyRichText.RichTextElement>();
            var reader = elemParent.CreateReader();

            // Move to the first node.
            reader.MoveToContent();

            // MoveToContent leaves the reader on elemParent itself, so only its children are
            // converted, one node at a time.
            reader.ForEachChildNode(node =>
            {
                listContent.AddRange(Ldls3XhtmlToRichText.Convert(node, s_settings));
            });

            return listContent.AsReadOnly();
        }
    }
}
