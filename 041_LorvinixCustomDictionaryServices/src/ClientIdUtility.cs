/*
 * Returns true only for a non-null id of 1 to 50 digits, lowercase ASCII letters or hyphens.
 */
using System.Text.RegularExpressions;

namespace Lorvinix.CustomDictionaryServices
{
	public static class ClientIdUtility
	{
		public static bool IsValidClientId(string clientId)
		{
			if (clientId == null)
			{
				return false;
			}

			var rx = new Regex("^[0-9a-z-]{1,50}$");
			return rx.IsMatch(clientId);
		}
	}
}
