/*
 * Lists three identity token permission strings in camelCase: singleUseSignIn, readCalendarFeed
 * and changeNotificationSetting.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.Users
{
    public static class IdentityTokenPermissionKind
    {
        public const string SingleUseSignIn = "singleUseSignIn";
        public const string ReadCalendarFeed = "readCalendarFeed";
        public const string ChangeNotificationSetting = "changeNotificationSetting";
    }
}
