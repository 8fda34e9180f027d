/*
 * Owns one LorvinixResourceCore and disposes it when the handle is disposed, unless release was
 * called first. op_MemberSelection gives access to the core while the handle keeps ownership.
 */
using System;
using Sytato.DigitalLibrary.Lorvinix;

namespace msclr
{
	/// <summary>
	/// A Unique auto pointer Ptr
	/// </summary>
	class LorvinixResourceCoreHandle : IDisposable
	{
		private LorvinixResourceCore m_handle;

		public LorvinixResourceCoreHandle(LorvinixResourceCore _ptr)
		{
			this.m_handle = _ptr;
			return;
		}


		/// <summary>
		/// Returns null after release; callers must not use the returned core after the handle is
		/// disposed.
		/// </summary>
		public LorvinixResourceCore op_MemberSelection()
		{
			return (this.m_handle);
		}

		/// <summary>
		/// The handle is left empty, so a later Dispose leaves the returned core to the caller.
		/// </summary>
		public LorvinixResourceCore release()
		{
			LorvinixResourceCore _old_ptr = this.m_handle;
			this.m_handle = null;
			return (_old_ptr);
		}

		private void DeleteHandle()
		{
			IDisposable _auto_delete_obj;

			LorvinixResourceCore _old_ptr = this.m_handle;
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
				// The cast throws if LorvinixResourceCore does not implement IDisposable.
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
