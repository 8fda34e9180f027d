/*
 * Wraps one account: an AccountType string beside separate UserDto, GroupDto and EventDto
 * references, any of which may be null.
 */
using AccountServices.Models.Events;
using AccountServices.Models.Groups;
using AccountServices.Models.Users;

namespace AccountServices.Models.Accounts
{
    public class AccountDto
    {
        public string AccountType { get; set; }

        public UserDto User { get; set; }

        public GroupDto Group { get; set; }

        public EventDto Event { get; set; }
    }
}
