/*
 * Lists the duplicate-user behavior strings reject and signIn, in camelCase.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public static class DuplicateUserBehavior
    {
        public const string Reject = "reject";
        public const string SignIn = "signIn";
    }
}
