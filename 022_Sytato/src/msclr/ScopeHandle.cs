/*
 * Owns a Scope and disposes it when the handle is disposed, so a using block over the handle ends
 * the scope. The scope cannot be read back or released from the handle.
 */
using System;
using Sytato.Utility;

namespace msclr
{
	class ScopeHandle : IDisposable
	{
		private Scope m_handle;

		public ScopeHandle(Scope _ptr)
		{
			this.m_handle = _ptr;
			return;
		}

		private void DeleteHandle()
		{
			IDisposable _auto_delete_obj;

			Scope _old_ptr = this.m_handle;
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
				// The cast throws InvalidCastException if the held Scope does not implement
				// IDisposable.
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
