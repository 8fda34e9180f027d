/*
 * Builds a relative per-user data folder path, such as id 42 giving Users joined with 42 by the
 * platform separator.
 */
using System.IO;
using Sytato.Utility.Invariant;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;

namespace Lorvinix.Mobile.Accounts
{
    public static class UserDataUtility
    {
        public static string GetUserDataPath(int userId)
        {
            return Path.Combine("Users", userId.ToInvariantString());
        }

        public static string GetUserDataPath(this UserDto user)
        {
            // A null user yields null here instead of throwing.
            int? userId = user?.Id;
            return userId.HasValue ? GetUserDataPath(userId.Value) : null;
        }
    }
}
