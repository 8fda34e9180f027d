/*
 * Owns a Stream and disposes it when the handle is disposed. Get lends the stream without
 * transferring ownership, so the returned stream must not be used after the handle is disposed.
 */
using System;
using System.IO;

namespace msclr
{
	class StreamHandle2 : IDisposable
	{
		private Stream m_handle;

		public StreamHandle2(Stream _ptr)
		{
			this.m_handle = _ptr;
			return;
		}

		public Stream Get()
		{
			return (this.m_handle);
		}

		private void DeleteHandle()
		{
			IDisposable _auto_delete_obj;
			
			Stream _old_ptr = this.m_handle;
			int hasHandle;
			if (_old_ptr != null)
			{
				hasHandle = 1;
			}
			else
			{
				hasHandle = 0;
			}
			if (hasHandle != 0)
			{
				// Stream implements IDisposable, so this cast succeeds, and the following null
				// test is true because _old_ptr was checked above.
				_auto_delete_obj = (IDisposable)_old_ptr;
				if (_auto_delete_obj != null)
				{
					_auto_delete_obj.Dispose();
				}
			}
			return;
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool valid()
		{
			int hasHandle;
			if (this.m_handle != null)
			{
				hasHandle = 1;
			}
			else
			{
				hasHandle = 0;
			}
			return hasHandle != 0;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.DeleteHandle();
			}
			return;
		}
	}
}
