/*
 * Checks that a client ID is 1 to 50 characters, each a lowercase ASCII letter, digit or hyphen;
 * null gives false, so "ab-1" passes and "Ab" fails.
 */
using System.Text.RegularExpressions;

namespace Lorvinix.InterlinearDocumentServices
{
    public static class ClientIdUtility
    {
        public static bool IsValidClientId(string clientId)
        {
            if (clientId == null)
            {
                return false;
            }

            var regex = new Regex(@"^[0-9a-z-]{1,50}$");

            return regex.IsMatch(clientId);
        }
    }
}
