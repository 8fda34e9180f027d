/*
 * Extends the IsValid flag with the token that was checked, optional suggestion strings and an
 * optional current account id.
 */
using System.Collections.Generic;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Accounts
{
    public class TokenValidationDto : ValidationDto
    {
        public string Token { get; set; }

        public IEnumerable<string> Suggestions { get; set; }

        public int? CurrentAccountId { get; set; }
    }
}
