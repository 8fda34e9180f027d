/*
 * Holds a sync-down response: a Milestone string, a Partial flag, the downloaded items, results
 * for uploads, and a list of strings named Requests.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class GetLatestItemsResponseDto
    {
        public string Milestone { get; set; }

        public bool Partial { get; set; }

        public ReadOnlyCollection<SyncItemDto> Items { get; set; }

        public ReadOnlyCollection<UploadResultDto> Uploads { get; set; }

        public ReadOnlyCollection<string> Requests { get; set; }
    }
}
