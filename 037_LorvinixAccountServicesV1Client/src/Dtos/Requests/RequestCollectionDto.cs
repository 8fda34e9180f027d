/*
 * Holds one page of RequestDto items together with its paging numbers.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Requests
{
    /// <summary>
    /// A page of join requests.
    /// </summary>
    public class RequestCollectionDto
    {
        /// <summary>
        /// Offset, Limit and Total are nullable, so each of them may be missing.
        /// </summary>
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<RequestDto> Requests { get; set; }
    }
}
