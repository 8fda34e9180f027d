/*
 * Describes one account as a type string plus three nested objects, for a user, a group and an
 * event, each of which may be null.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Accounts
{
    public class AccountDto
    {
        /// <summary>
        /// This is a plain string, not an enum, so any value the service sends is kept as it is.
        /// </summary>
        public string AccountType { get; set; }

        public UserDto User { get; set; }

        public GroupDto Group { get; set; }

        public EventDto Event { get; set; }
    }
}
