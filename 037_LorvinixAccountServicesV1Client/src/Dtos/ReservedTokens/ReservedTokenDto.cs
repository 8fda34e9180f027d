using System;

namespace Lorvinix.AccountServices.V1.Client.Dtos.ReservedTokens
{
    /// <summary>
    /// A token (search name) kept back from use by accounts.
    /// </summary>
    public class ReservedTokenDto
    {
        public int? Id { get; set; }
        public string Token { get; set; }
        public string Description { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
