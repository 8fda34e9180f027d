/*
 * Wraps a read-only list of AvailableActionsDto. The property itself can still be replaced or left
 * null.
 */
using System.Collections.ObjectModel;


namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public sealed class AvailableActionsCollectionDto
    {
        public ReadOnlyCollection<AvailableActionsDto> AvailableActions { get; set; } 
    }
}
