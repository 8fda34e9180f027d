/*
 * Wraps a native stream built from three managed callbacks for seek, read and stat; this is the
 * stream that SetLicensesCore and LoadVideo take, and releasing the handle deletes it.
 */
namespace Sytato.DigitalLibrary
{
	internal sealed class SafeManagedStreamHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeManagedStreamHandle() : this(true) {}
		private SafeManagedStreamHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public static SafeManagedStreamHandle Create(ManagedStreamSeek fnSeek, ManagedStreamRead fnRead, ManagedStreamStatCallback fnStatCallback)
		{
			return NativeMethods.ManagedStream_New(fnSeek, fnRead, fnStatCallback);
		}

		protected override bool ReleaseHandle()
		{	
			NativeMethods.ManagedStream_Delete(handle);
            return true;
		}
	}
}
