/*
 * Reports the result of a role check as a single HasRole flag, which is false when unset.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Roles
{
    public sealed class HasRoleDto
    {
        public bool HasRole { get; set; }
    }
}
