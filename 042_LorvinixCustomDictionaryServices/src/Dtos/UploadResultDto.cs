/*
 * Reports the outcome of one upload, identified by Id, split into succeeded items, conflicting
 * items and per-item errors.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class UploadResultDto
    {
        public string Id { get; set; }

        public ReadOnlyCollection<SuccessfulItemDto> Success { get; set; }

        public ReadOnlyCollection<ConflictingItemDto> Conflicts { get; set; }

        public ReadOnlyCollection<ErrorItemDto> Errors { get; set; }
    }
}
