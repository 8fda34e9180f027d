/*
 * Owns at most one LorvinixDisplayElement and disposes it when the element is replaced through
 * reset or when the wrapper itself is disposed. op_Assign moves ownership out of another
 * AutoHandle and leaves that source empty. release gives up ownership without disposing, and
 * returns the element.
 */
namespace msclr
{
    using Sytato.DigitalLibrary.Lorvinix;
    using System;
    using System.Runtime.InteropServices;

    internal class AutoHandle : IDisposable
    {
        private LorvinixDisplayElement m_handle;

        public AutoHandle(LorvinixDisplayElement _ptr)
        {
            m_handle = _ptr;
        }

        public AutoHandle()
        {
            m_handle = null;
        }

        public AutoHandle op_Assign(AutoHandle _right)
        {
            // The source is emptied before reset, so self-assignment is harmless. With _right
            // equal to this, m_handle becomes null and reset then stores the same element again
            // without disposing it.
            LorvinixDisplayElement oldHandle = _right.m_handle;
            _right.m_handle = null;
            reset(oldHandle);
            return this;
        }

        public LorvinixDisplayElement GetElement()
        {
            return m_handle;
        }

        public LorvinixDisplayElement op_MemberSelection()
        {
            return m_handle;
        }

        public void reset(LorvinixDisplayElement _new_ptr)
        {
            LorvinixDisplayElement oldHandle = m_handle;
            // Resetting to the element already held is a no-op, so the element being kept is never
            // disposed.
            if (oldHandle != _new_ptr)
            {
                if (oldHandle != null)
                {
                    IDisposable disposable = oldHandle;
                    disposable.Dispose();
                }
                m_handle = _new_ptr;
            }
        }

        public LorvinixDisplayElement release()
        {
            LorvinixDisplayElement oldHandle = m_handle;
            m_handle = null;
            return oldHandle;
        }

        private void DisposeHandle()
        {
            LorvinixDisplayElement handle = m_handle;
            if (handle != null)
            {
                IDisposable disposable = handle;
                disposable.Dispose();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool valid()
        {
            return m_handle != null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeHandle();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
