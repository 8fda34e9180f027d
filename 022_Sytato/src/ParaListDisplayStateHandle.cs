/*
 * Holds a native ParaListDisplayState pointer and has no accessor of its own. The field starts
 * null, op_Assign forwards a pointer to Attach and returns the handle, and Dispose(true) calls
 * Destroy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class ParaListDisplayStateHandle : IDisposable
{
    private unsafe ParaListDisplayState* _ptr;
    public unsafe ParaListDisplayStateHandle() : base()
    {
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe ParaListDisplayStateHandle op_Assign(ParaListDisplayState* t)
    {
        Attach(t);
        return this;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (!disposing)
        {
            // Returning early here leaves the pointer untouched when disposing is false.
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
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }
}
