using System;

namespace AccountServices.Models.LinkedAccounts
{
    /// <summary>
    /// An account on another site (such as Twitter) linked to a user.
    /// </summary>
    public class LinkedAccountDto
    {
        public int? LinkedAccountId { get; set; }
        public int? UserId { get; set; }
        public string Kind { get; set; }
        public string ExternalId { get; set; }
        public string Name { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
