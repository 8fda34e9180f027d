/*
 * A stored phone number of a user; CreatedBy and UserId are plain ints and read 0 when missing.
 */
using System;

namespace AccountServices.Models.UserPhoneNumbers
{
    public class UserPhoneNumberDto
    {
        public int? Id { get; set; }
        public int CreatedBy { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public string Description { get; set; }
        public string PhoneNumber { get; set; }
        public int UserId { get; set; }
    }
}
