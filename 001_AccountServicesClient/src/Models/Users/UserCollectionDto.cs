/*
 * One page of users, with nullable Offset, Limit and Total paging values.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Users
{
    public class UserCollectionDto
    {
        public int? Offset { get;set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<UserDto> Users { get; set; }
    }
}
