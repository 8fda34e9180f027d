using System;

namespace Lorvinix.SendToKindle.Contracts
{
    /// <summary>
    /// A linked Kindle account of a user.
    /// </summary>
    public sealed class AccountDto
    {
        /// <summary>
        /// The email address.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// When the account was linked.
        /// </summary>
        public DateTime Created { get; set; }
    }
}
