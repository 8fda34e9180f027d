/*
 * Owns at most one XmlReader and may start empty. reset swaps in a new reader and disposes the old
 * one, release hands the reader to the caller, and Dispose disposes whatever is still held.
 */
using System;

namespace msclr
{
	class XmlReaderHandle : IDisposable
	{
		private System.Xml.XmlReader m_handle;
		public XmlReaderHandle(System.Xml.XmlReader _ptr)
		{
			this.m_handle = _ptr;
			return;
		}
		/// <summary>
		/// An empty handle: Dispose does nothing until reset stores a reader.
		/// </summary>
		public XmlReaderHandle()
		{
			this.m_handle = null;
			return;
		}

		private void DeleteHandle()
		{
			System.IDisposable _auto_delete_obj;

			System.Xml.XmlReader _old_ptr = this.m_handle;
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
				_auto_delete_obj = (System.IDisposable)_old_ptr;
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
		

		public System.Xml.XmlReader Get()
		{
			return (this.m_handle);
		}

		public void reset(System.Xml.XmlReader _new_ptr)
		{
			System.Xml.XmlReader _old_ptr = this.m_handle;
			// Resetting to the reader already held does nothing, so it is not disposed while still
			// in use; passing null disposes the current reader and leaves the handle empty.
			if ((_old_ptr != _new_ptr))
			{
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
					System.IDisposable _auto_delete_obj;
					_auto_delete_obj = (System.IDisposable)_old_ptr;
					if (_auto_delete_obj != null)
					{
						_auto_delete_obj.Dispose();
					}
				}
				// The old reader is disposed before the new one is stored, so if that Dispose
				// throws, m_handle still refers to the old reader.
				this.m_handle = _new_ptr;
			}
			return;
		}

		/// <summary>
		/// The handle becomes empty and the caller becomes responsible for disposing the returned
		/// reader.
		/// </summary>
		public System.Xml.XmlReader release()
		{
			System.Xml.XmlReader _old_ptr = this.m_handle;
			this.m_handle = null;
			return (_old_ptr);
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
