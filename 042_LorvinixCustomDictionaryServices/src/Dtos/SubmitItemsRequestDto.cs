/*
 * Wraps the sync items sent in one upload request body.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class SubmitItemsRequestDto
    {
        public ReadOnlyCollection<SyncItemDto> Items { get; set; }
    }
}
