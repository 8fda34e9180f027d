using System;

namespace msclr
{
	/// <summary>
	/// Sole owner of one disposable object (msclr::auto_handle): it is disposed when replaced by reset or when this
	/// holder is disposed; release hands it on without disposing it.
	/// </summary>
	internal sealed class auto_handle<T> : IDisposable where T : class, IDisposable
	{
		T m_handle;

		public auto_handle()
		{
		}

		public auto_handle(T _ptr)
		{
			m_handle = _ptr;
		}

		public T get()
		{
			return m_handle;
		}

		public T op_MemberSelection()
		{
			return m_handle;
		}

		/// <summary>
		/// Resetting to the object already held does nothing.
		/// </summary>
		public void reset(T _new_ptr)
		{
			T to_delete = m_handle;
			if (!ReferenceEquals(to_delete, _new_ptr))
			{
				if (to_delete != null)
					to_delete.Dispose();
				m_handle = _new_ptr;
			}
		}

		public T release()
		{
			T p = m_handle;
			m_handle = null;
			return p;
		}

		public void Dispose()
		{
			T to_delete = m_handle;
			if (to_delete != null)
				to_delete.Dispose();
		}
	}
}
