/*
 * Describes a server identity response: the current server ID plus earlier IDs, each with its
 * epoch.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class ServerIdResponseDto
    {
        public string ServerId { get; set; }

        public ReadOnlyCollection<PreviousServerIdDto> PreviousIds { get; set; }
    }
}
