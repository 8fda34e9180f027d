/*
 * Holds one IDocumentIndexer with single ownership: Dispose disposes it unless ownership was
 * handed off. Handing off happens through release, or through the copying constructor, which moves
 * the indexer out of the source handle. Get lends the indexer without giving up ownership.
 */
using System;
using Sytato.SearchEngine;

namespace msclr
{
	class DocumentIndexerHandle : IDisposable
	{
		private IDocumentIndexer m_handle;

		/// <summary>
		/// The source handle is emptied, so only the new handle will dispose the indexer.
		/// </summary>
		public DocumentIndexerHandle(DocumentIndexerHandle _right)
		{
			IDocumentIndexer _old_ptr = _right.release();
			this.m_handle = _old_ptr;
			return;
		}
		
		public DocumentIndexerHandle(IDocumentIndexer _ptr)
		{
			this.m_handle = _ptr;
			return;
		}

		/// <summary>
		/// After this call the handle holds null and Dispose does nothing; the caller owns the
		/// returned indexer.
		/// </summary>
		public IDocumentIndexer release()
		{
			IDocumentIndexer _old_ptr = this.m_handle;
			this.m_handle = null;
			return (_old_ptr);
		}

		private void DeleteHandle()
		{
			System.IDisposable _auto_delete_obj;

			IDocumentIndexer _old_ptr = this.m_handle;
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
				// The cast throws InvalidCastException if the held indexer does not implement
				// IDisposable.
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

		public IDocumentIndexer Get()
		{
			return (this.m_handle);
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

		/// <summary>
		/// Returns true when no indexer is held, so it reports an empty handle.
		/// </summary>
		public bool op_LogicalNot()
		{
			int hasHandle;
			if (this.m_handle == null)
			{
				hasHandle = 0;
			}
			else
			{
				hasHandle = 1;
			}
			return (hasHandle == 0) ? true : false;
		}
	}
}
