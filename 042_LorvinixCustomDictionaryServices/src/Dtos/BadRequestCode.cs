/*
 * Holds the bad-request code string that marks a wrong server ID.
 */
namespace Lorvinix.CustomDictionaryServices.Client.Dtos {

	public static class BadRequestCode {

		public static readonly string WrongServerId = "wrongServerId";

	}

}
