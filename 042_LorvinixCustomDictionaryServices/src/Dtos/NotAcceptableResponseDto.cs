/*
 * Carries the list of content types the response reports as acceptable.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class NotAcceptableResponseDto
    {
        public ReadOnlyCollection<string> AcceptableTypes { get; set; }
    }
}
