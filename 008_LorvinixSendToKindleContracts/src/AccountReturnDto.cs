using System;

namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// Returns the email address of a user.
    /// </summary>
    public sealed class AccountReturnDto
    {
        /// <summary>
        /// The email address.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// When the account was created.
        /// </summary>
        public DateTime Created { get; set; }
    }
}
