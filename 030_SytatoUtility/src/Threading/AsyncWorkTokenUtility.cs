namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Helpers for <see cref="AsyncWorkToken"/> fields.
	/// </summary>
	public static class AsyncWorkTokenUtility
	{
		/// <summary>
		/// Cancels the work of the token, if any, and clears the field.
		/// </summary>
		public static void Cancel(ref AsyncWorkToken token)
		{
			if (token != null)
			{
				token.Cancel();
				token = null;
			}
		}
	}
}
