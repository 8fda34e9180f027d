using System.Collections.ObjectModel;

namespace AccountServices.Models.LinkedAccounts
{
    /// <summary>
    /// The linked accounts of a user.
    /// </summary>
    public class LinkedAccountCollectionDto
    {
        public ReadOnlyCollection<LinkedAccountDto> LinkedAccounts { get; set; }
    }
}
