/*
 * Holds one page of ReservedTokenDto items with its paging numbers.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.V1.Client.Dtos.ReservedTokens
{
    /// <summary>
    /// A page of reserved tokens.
    /// </summary>
    public class ReservedTokenCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        /// <summary>
        /// Callers cannot add to the collection, though the property itself can be replaced.
        /// </summary>
        public ReadOnlyCollection<ReservedTokenDto> ReservedTokens { get; set; }
    }
}
