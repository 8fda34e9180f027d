using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using JetBrains.Annotations;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.SermonWriterApi.Client.Dtos;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
    /// <summary>
    /// Utilities for working with sermon blocks.
    /// </summary>
    [PublicAPI]
    public static class DigitalLibrarySermonBlockUtility
    {
        /// <summary> Creates and returns a list of new content items with given rich text elements.</summary>
        /// <param name="elements"> The rich text elements to use.</param>
        /// <returns> The newly created list of content items.</returns>
        public static ReadOnlyCollection<SermonBlockContentItemDto> CreateContentFromRichText(this IEnumerable<RichTextElement> elements)
        {
            // Blocks synchronously on the async conversion; no cancellation is possible through
            // this method.
            return SermonBlockUtility.CreateContentFromRichText(
                elements,
                SermonWriterApiUtility.DataTypeRenderer,
                CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary> The rich text of content items: a paragraph for each line of their text (the line breaks
        /// that <see cref="CreateContentFromRichText"/> puts between paragraphs), each reference a reference
        /// around its text.</summary>
        public static ReadOnlyCollection<RichTextElement> ConvertContentToRichText(this IEnumerable<SermonBlockContentItemDto> items)
        {
            var elements = new List<RichTextElement>();
            AddParagraphs(elements, items);
            return elements.AsReadOnly();
        }

        /// <summary> The rich text of blocks: the paragraphs of each block's content in turn.</summary>
        public static ReadOnlyCollection<RichTextElement> ConvertBlocksToRichText(this IEnumerable<SermonBlockDto> blocks)
        {
            var elements = new List<RichTextElement>();
            foreach (SermonBlockDto block in blocks)
                AddParagraphs(elements, block.Content ?? Enumerable.Empty<SermonBlockContentItemDto>());
            return elements.AsReadOnly();
        }

        private static void AddParagraphs(List<RichTextElement> elements, IEnumerable<SermonBlockContentItemDto> items)
        {
            elements.Add(new RichTextParagraph());
            foreach (SermonBlockContentItemDto item in items)
            {
                DataTypeReference reference = item.Reference?.Raw == null ? null : DataTypeUtility.TryLoadReference(item.Reference.Raw);
                if (reference != null)
                {
                    elements.Add(new RichTextReference { Reference = reference });
                    if (!string.IsNullOrEmpty(item.Reference.Text))
                        elements.Add(new RichTextRun { Text = item.Reference.Text });
                    elements.Add(new RichTextEndElement());
                    continue;
                }

                string[] lines = (item.Text ?? item.Reference?.Text ?? "").Split('\n');
                for (int index = 0; index < lines.Length; index++)
                {
                    if (index != 0)
                    {
                        elements.Add(new RichTextEndElement());
                        elements.Add(new RichTextParagraph());
                    }
                    if (lines[index].Length != 0)
                        elements.Add(new RichTextRun { Text = lines[index] });
                }
            }
            elements.Add(new RichTextEndElement());
        }

        /// <summary> Creates and returns a list of new blocks with given rich text elements.</summary>
        /// <param name="elements"> The rich text elements to use.</param>
        /// <returns> The newly created list of blocks. </returns>
        public static ReadOnlyCollection<SermonBlockDto> CreateBlocksFromRichText(this IEnumerable<RichTextElement> elements)
        {
            // Same synchronous wrapper as above, producing whole blocks rather than content items,
            // using the shared data type renderer.
            return SermonBlockUtility.CreateBlocksFromRichText(
                elements,
                SermonWriterApiUtility.DataTypeRenderer,
                CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
