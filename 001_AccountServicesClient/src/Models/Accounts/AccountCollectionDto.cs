/*
 * Describes one page of accounts, with nullable Offset, Limit and Total beside the read-only
 * AccountDto list.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Accounts
{
    public sealed class AccountCollectionDto
    {
        public ReadOnlyCollection<AccountDto> Accounts { get; set; }

        public int? Offset { get; set; }

        public int? Limit { get; set; }

        public int? Total { get; set; }
    }
}
