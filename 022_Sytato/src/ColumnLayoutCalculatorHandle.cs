/*
 * Wraps a native ColumnLayoutCalculator pointer for managed code. The handle starts with a null
 * pointer and receives pointers through op_Assign, which forwards them to Attach. GetPtr reads the
 * held pointer without giving it up, and Dispose passes cleanup to Destroy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Sytato.DigitalLibrary.Lorvinix;

internal partial class ColumnLayoutCalculatorHandle : IDisposable
{
    private unsafe ColumnLayoutCalculator* _ptr;
    public unsafe ColumnLayoutCalculatorHandle() : base()
    {
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe ColumnLayoutCalculatorHandle op_Assign(ColumnLayoutCalculator* t)
    {
        // The pointer is handed to Attach, and returning this lets assignments be chained.
        Attach(t);
        return this;
    }

    public unsafe ColumnLayoutCalculator* GetPtr()
    {
        return this._ptr;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // When disposing is false the method returns without calling Destroy, so the pointer is
        // left untouched.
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
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }
}
