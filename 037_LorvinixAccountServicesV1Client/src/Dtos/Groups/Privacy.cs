/*
 * Lists the group privacy strings open, closed and secret, for fields marked Privacy.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Groups
{
    public static class Privacy
    {
        public const string Open = "open";
        public const string Closed = "closed";
        public const string Secret = "secret";
    }
}
