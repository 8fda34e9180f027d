/*
 * Holds a native IVerseBoundaryDataProvider pointer inside a disposable wrapper. The field starts
 * null, and op_Assign forwards a new pointer to Attach and returns the handle for chaining. GetPtr
 * returns the current pointer, and Dispose(true) passes cleanup to Destroy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class VerseBoundaryDataProviderHandle : IDisposable
{
    private unsafe IVerseBoundaryDataProvider* _ptr;
    public unsafe VerseBoundaryDataProviderHandle() : base()
    {
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe VerseBoundaryDataProviderHandle op_Assign(IVerseBoundaryDataProvider* t)
    {
        Attach(t);
        return this;
    }

    public unsafe IVerseBoundaryDataProvider* GetPtr()
    {
        return this._ptr;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (!disposing)
        {
            return;
        }
        else
        {
            this.Destroy();
            return;
        }
    }

    public void Dispose()
    {
        // Destroy runs through Dispose(true) before finalization is suppressed.
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }
}
