/*
 * Lists four user privacy strings in camelCase: me, groupClosed, groupAll and everyone.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public static class UserPrivacy
    {
        public const string Me = "me";
        public const string GroupClosed = "groupClosed";
        public const string GroupAll = "groupAll";
        public const string Everyone = "everyone";
    }
}
