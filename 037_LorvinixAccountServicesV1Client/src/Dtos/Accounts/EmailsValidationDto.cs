/*
 * Wraps a collection of email address strings, one entry for each address.
 */
using System.Collections.Generic;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Accounts
{
    public sealed class EmailsValidationDto
    {
        public ICollection<string> Emails { get; set; }
    }
}
