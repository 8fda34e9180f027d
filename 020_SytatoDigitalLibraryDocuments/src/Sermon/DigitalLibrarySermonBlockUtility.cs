using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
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
