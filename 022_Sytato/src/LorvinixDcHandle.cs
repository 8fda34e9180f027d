/*
 * Wraps a native LorvinixDC pointer and gives three ways to read it: GetPtr, op_MemberSelection
 * and the implicit conversion. All three return the same field. Pointers come in through
 * op_Assign, which calls Attach, and Dispose(true) hands cleanup to Destroy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Sytato.DigitalLibrary.Lorvinix;

internal partial class LorvinixDcHandle : IDisposable
{
    private unsafe LorvinixDC* _ptr;
    public unsafe LorvinixDcHandle() : base()
    {
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe LorvinixDcHandle op_Assign(LorvinixDC* t)
    {
        Attach(t);
        return this;
    }

    [SpecialName]
    public unsafe static LorvinixDC* op_MemberSelection(LorvinixDcHandle an)
    {
        // The method is static and takes the handle as a parameter, so a null handle throws
        // NullReferenceException instead of returning null.
        return an._ptr;
    }

    public unsafe LorvinixDC* GetPtr()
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
        // Destroy runs first, so the pointer is dealt with before SuppressFinalize tells the
        // runtime this object needs no finalizer call.
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }

    /// <summary>
    /// Lets the handle be passed where a LorvinixDC pointer is expected; ownership stays with the
    /// handle.
    /// </summary>
    public static unsafe implicit operator LorvinixDC*(LorvinixDcHandle an)
    {
        return an._ptr;
    }
}
