/*
 * Wraps a collection of errors, one EmailValidationErrorDto for each email address that failed.
 */
using System.Collections.Generic;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Accounts
{
    public sealed class EmailValidationErrorsDto
    {
        public ICollection<EmailValidationErrorDto> Errors { get; set; }
    }
}
