/*
 * Extends ValidationDto with the checked token, an optional sequence of suggestion strings and an
 * optional current account id.
 */
using System.Collections.Generic;

namespace AccountServices.Models.Accounts
{
    public class TokenValidationDto : ValidationDto
    {
        public string Token { get; set; }

        public IEnumerable<string> Suggestions { get; set; }

        public int? CurrentAccountId { get; set; }
    }
}
