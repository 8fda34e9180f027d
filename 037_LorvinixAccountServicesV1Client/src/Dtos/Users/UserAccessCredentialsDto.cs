/*
 * Ties a UserId and an Alias to a CredentialsDto. ImpersonatorId is nullable, while UserId is a
 * plain int.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public sealed class UserAccessCredentialsDto
    {
        public int UserId { get; set; }
        public int? ImpersonatorId { get; set; }
        public string Alias { get; set; }
        public CredentialsDto AccessCredentials { get; set; }
    }
}
