/*
 * Links a user to a role by id, with a non-nullable creation date.
 */
using System;

namespace AccountServices.Models.Roles
{
    public sealed class UserRoleDto
    {
        public DateTime DateCreated { get; set; }
        public int RoleId { get; set; }
        public int UserId { get; set; }
    }
}
