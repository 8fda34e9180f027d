/*
 * Manages a native DataTypeManagerCallback pointer. The field starts null, op_Assign passes new
 * pointers to Attach, GetPtr reads the current one, and Dispose hands the pointer to Destroy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class DataTypeManagerCallbackHandle : IDisposable
{
    private unsafe DataTypeManagerCallback* _ptr;
    public unsafe DataTypeManagerCallbackHandle() : base()
    {
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe DataTypeManagerCallbackHandle op_Assign(DataTypeManagerCallback* t)
    {
        Attach(t);
        return this;
    }

    public unsafe DataTypeManagerCallback* GetPtr()
    {
        // Returns the same address the handle holds, not a copy of the object behind it.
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
        // Destroy runs before SuppressFinalize, so cleanup happens before the runtime is told no
        // finalizer call is needed.
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }
}
