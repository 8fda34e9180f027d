using System;
using System.Runtime.InteropServices;

namespace Sytato.Utility
{
	/// <summary>
	/// A safe handle whose invalid value is zero; derived classes release the handle.
	/// </summary>
	public abstract class SafeHandleZeroIsInvalid : SafeHandle
	{
		protected SafeHandleZeroIsInvalid(bool ownsHandle)
			: base(IntPtr.Zero, ownsHandle)
		{
		}

		public override bool IsInvalid
		{
			get { return handle == IntPtr.Zero; }
		}
	}
}
