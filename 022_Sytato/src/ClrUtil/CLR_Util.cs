/*
 * Three handle classes each own one raw native pointer: a markup format, a rectangle or a markup
 * format list. Each starts empty, takes ownership through Attach or op_Assign, and frees what it
 * holds on Destroy or Dispose. Attaching a new pointer frees the old one first. Markup formats are
 * torn down with Module1.DestroyMarkupFormat and then freed with Module1.delete.
 */
using System;
using System.Runtime.InteropServices;

namespace ClrUtil
{
	internal class MarkupFormatHandle : IDisposable
	{
		/// <summary>
		/// Owned by this handle; null means nothing is held.
		/// </summary>
		private unsafe CMarkupFormat* _ptr;

		public unsafe MarkupFormatHandle()
		{
			_ptr = null;
		}

		private unsafe void Release()
		{
			CMarkupFormat* ptr = _ptr;
			if (ptr != null)
			{
				// Module1.DestroyMarkupFormat runs on the object before Module1.delete frees its memory; this
				// order holds in every release path here.
				Module1.DestroyMarkupFormat(ptr);
				Module1.delete(ptr);
			}
			_ptr = null;
		}

		/// <summary>
		/// Returns this so assignments can chain; the handle now owns t.
		/// </summary>
		public unsafe MarkupFormatHandle op_Assign(CMarkupFormat* t)
		{
			Attach(t);
			return this;
		}

		public unsafe CMarkupFormat* GetPtr()
		{
			return _ptr;
		}

		public unsafe void Attach(CMarkupFormat* t)
		{
			CMarkupFormat* ptr = _ptr;
			// Re-attaching the held pointer is a no-op, so Attach(p) twice leaves p alive;
			// otherwise the old pointer is freed before t is stored.
			if (ptr != t)
			{
				if (ptr != null)
				{
					Module1.DestroyMarkupFormat(ptr);
					Module1.delete(ptr);
				}
				_ptr = t;
			}
		}

		public unsafe void Destroy()
		{
			CMarkupFormat* ptr = _ptr;
			if (ptr != null)
			{
				Module1.DestroyMarkupFormat(ptr);
				Module1.delete(ptr);
			}
			_ptr = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// With disposing false nothing is freed, so the pointer is released only through an
			// explicit Dispose call.
			if (disposing)
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
	internal class RectHandle : IDisposable
	{
		private unsafe tagRECT* _ptr;

		public unsafe RectHandle()
		{
			_ptr = null;
		}

		private unsafe void Release()
		{
			Module1.delete(_ptr);
			_ptr = null;
		}

		public unsafe RectHandle op_Assign(tagRECT* t)
		{
			Attach(t);
			return this;
		}

		/// <summary>
		/// Hands out the raw pointer without giving up ownership; the caller must not free it, and
		/// it becomes invalid after Destroy, Dispose or Attach of another pointer.
		/// </summary>
		public static unsafe implicit operator tagRECT*(RectHandle an)
		{
			return an._ptr;
		}

		public unsafe void Attach(tagRECT* t)
		{
			tagRECT* ptr = _ptr;
			if (ptr != t)
			{
				Module1.delete(ptr);
				_ptr = t;
			}
		}

		public unsafe void Destroy()
		{
			Module1.delete(_ptr);
			_ptr = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
	internal partial class MarkupFormatListHandle : IDisposable
	{
		private unsafe CMarkupFormatList* _ptr;

		public unsafe MarkupFormatListHandle()
		{
			_ptr = null;
		}

		public unsafe MarkupFormatListHandle op_Assign(CMarkupFormatList* t)
		{
			Attach(t);
			return this;
		}

		public unsafe CMarkupFormatList* GetPtr()
		{
			return _ptr;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// This handle releases through Destroy.
				Destroy();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
