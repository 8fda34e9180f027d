using System.Collections.ObjectModel;

namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// The Kindle accounts a user has had.
    /// </summary>
    public sealed class AccountCollectionDto
    {
        public ReadOnlyCollection<AccountDto> Accounts { get; set; }
    }
}
