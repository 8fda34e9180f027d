/*
 * Wraps a native stream proxy that Create makes empty and Attach binds to a raw stream pointer;
 * the flush, read, seek, length and position methods then forward to it, each returning a native
 * int status with its result in out parameters.
 */
using System;

namespace Sytato.DigitalLibrary
{
	internal sealed class SafeIStreamProxyHandle : Sytato.Utility.SafeHandleZeroIsInvalid
	{
		public SafeIStreamProxyHandle() : this(true) {}
		private SafeIStreamProxyHandle(bool bOwnsHandle) : base(bOwnsHandle) { }


		public int Flush()
		{
			return NativeMethods.IStreamProxy_Flush(this);
		}

		public int GetAccessModes(out bool pbCanRead, out bool pbCanWrite, out bool pbCanSeek)
		{
			return NativeMethods.IStreamProxy_GetAccessModes(this, out pbCanRead, out pbCanWrite, out pbCanSeek);
		}

		public int GetLength(out long pnPosition)
		{
			return NativeMethods.IStreamProxy_GetLength(this, out pnPosition);
		}

		public int GetPosition(out long pnPosition)
		{
			return NativeMethods.IStreamProxy_GetPosition(this, out pnPosition);
		}

		/// <summary>
		/// pnRead reports the number of bytes actually read into pBuffer starting at nOffset, kept
		/// apart from the int status that the method returns.
		/// </summary>
		public int Read(IntPtr pBuffer, int nOffset, int nCount, out int pnRead)
		{
			return NativeMethods.IStreamProxy_Read(this, pBuffer, nOffset, nCount, out pnRead);
		}

		public int ReadByte(out int pnByte)
		{
			return NativeMethods.IStreamProxy_ReadByte(this, out pnByte);
		}

		/// <summary>
		/// pnNewPosition receives the position after the seek, alongside the int status.
		/// </summary>
		public int Seek(long nOffset, int dwOrigin, out long pnNewPosition)
		{
			return NativeMethods.IStreamProxy_Seek(this, nOffset, dwOrigin, out pnNewPosition);
		}

		public bool Attach(IntPtr pStream)
		{
			return NativeMethods.IStreamProxy_Attach(this, pStream);
		}

		public static SafeIStreamProxyHandle Create()
		{
			return NativeMethods.IStreamProxy_New();
		}

		protected override bool ReleaseHandle()
		{	
			NativeMethods.IStreamProxy_Delete(handle);
            return true;
		}
	}
}
