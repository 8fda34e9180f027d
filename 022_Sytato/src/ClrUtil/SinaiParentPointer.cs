/*
 * Holds a raw pointer to a MySinaiParent and ties its release to IDisposable. op_Assign passes the
 * new pointer to Attach and returns the wrapper, and the implicit conversion hands back whatever
 * pointer is stored. Dispose(true) calls ReleasePointer, and Dispose(false) releases nothing.
 */
namespace ClrUtil
{
    using Sytato.DigitalLibrary.Lorvinix;
    using System;
    using System.Runtime.InteropServices;

    internal partial class SinaiParentPointer : IDisposable
    {
        private unsafe MySinaiParent* _ptr;

        public unsafe SinaiParentPointer()
        {
            // Starts empty, so converting a fresh wrapper yields a null pointer until op_Assign is
            // called.
            _ptr = null;
        }

        public unsafe SinaiParentPointer op_Assign(MySinaiParent* t)
        {
            Attach(t);
            return this;
        }

        public static unsafe implicit operator MySinaiParent*(SinaiParentPointer pointer)
        {
            return pointer._ptr;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleasePointer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
