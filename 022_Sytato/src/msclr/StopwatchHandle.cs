/*
 * Owns a Stopwatch and exposes it through op_MemberSelection. Dispose attempts to dispose the
 * stopwatch but has no other effect on it.
 */
using System;
using System.Diagnostics;

namespace msclr
{
	class StopwatchHandle : IDisposable
	{
		public StopwatchHandle(Stopwatch _ptr)
		{
			this.m_handle = _ptr;
			return;
		}

		public Stopwatch op_MemberSelection()
		{
			return (this.m_handle);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void DeleteHandle()
		{
			IDisposable _auto_delete_obj;

			Stopwatch _old_ptr = this.m_handle;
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
				// The type test leaves an object that does not implement IDisposable untouched
				// instead of throwing; the plain Stopwatch does not implement it, so for it this
				// step does nothing and a running stopwatch keeps running.
				if (_old_ptr is IDisposable)
				{
					_auto_delete_obj = _old_ptr as IDisposable;
				}
				else
				{
					_auto_delete_obj = null;
				}
				if (_auto_delete_obj != null)
				{
					_auto_delete_obj.Dispose();
				}
			}
			return;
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

		private Stopwatch m_handle;
	}
}
