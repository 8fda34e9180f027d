/*
 * Lists two post visibility strings, everyone and limited.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public static class MyTorbevexPostVisibility
    {
        public const string Everyone = "everyone";
        public const string Limited = "limited";
    }
}
