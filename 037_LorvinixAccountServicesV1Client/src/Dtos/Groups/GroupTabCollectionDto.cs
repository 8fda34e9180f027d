/*
 * Wraps a read-only list of GroupTabDto entries in the GroupTabs property.
 */
using System.Collections.ObjectModel;


namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public sealed class GroupTabCollectionDto
    {
        public ReadOnlyCollection<GroupTabDto> GroupTabs { get; set; }
    }
}
