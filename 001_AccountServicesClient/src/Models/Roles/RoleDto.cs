/*
 * A role's id, its name, and whether pricing is enabled for it.
 */
namespace AccountServices.Models.Roles
{
    public sealed class RoleDto
    {
        public int RoleId { get; set; }
        public string RoleName { get; set; }
        public bool IsPricingEnabled { get; set; }
    }
}
