using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    /// <summary>
    /// A container for a read-only collection of identity tokens. 
    /// </summary>
    public sealed class IdentityTokenCollectionDto
    {
        /// <summary>
        /// Gets or sets a read-only collection of <see cref="IdentityTokenDto"/>.
        /// </summary>
        public ReadOnlyCollection<IdentityTokenDto> IdentityTokens { get; set; }
    }
}
