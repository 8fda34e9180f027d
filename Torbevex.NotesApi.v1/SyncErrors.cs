using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Errors of the sync methods.
	/// </summary>
	public static class SyncErrors
	{
		/// <summary>
		/// The code of an invalid sync item.
		/// </summary>
		public const string InvalidItem = "invalidItem";

		/// <summary>
		/// An invalid sync item.
		/// </summary>
		public static ServiceErrorDto CreateInvalidItem(string message) => new ServiceErrorDto(InvalidItem, message);
	}
}
