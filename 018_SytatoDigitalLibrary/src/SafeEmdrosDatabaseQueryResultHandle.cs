/*
 * Owns a native Emdros query result of the kind ExecuteMQL fills and the database's result methods
 * take back; releasing the handle deletes the native result.
 */
namespace Sytato.DigitalLibrary
{
	internal sealed class SafeEmdrosDatabaseQueryResultHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeEmdrosDatabaseQueryResultHandle() : this(true) {}
		private SafeEmdrosDatabaseQueryResultHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeEmdrosDatabaseQueryResultHandle Create()
		{
			return NativeMethods.EmdrosDatabaseQueryResult_New();
		}

		protected override bool ReleaseHandle()
		{	
			NativeMethods.EmdrosDatabaseQueryResult_Delete(handle);
            return true;
		}
	}
}
