using System.Collections.ObjectModel;

namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// Returns a list of users identified by their email addresses.
    /// </summary>
    public sealed class AccountListDto
    {
        /// <summary>
        /// The list of accounts with email addresses.
        /// </summary>
        public ReadOnlyCollection<AccountReturnDto> Accounts { get; set; }
    }
}
