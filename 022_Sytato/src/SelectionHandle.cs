/*
 * Owns a native ParaListDisplayState.Selection pointer. Attach deletes the selection it held
 * before storing a new one, and Destroy deletes the current one and resets the field.
 * Dispose(true) calls Destroy, while the implicit conversion only lends the pointer out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal class SelectionHandle : IDisposable
{
    private unsafe ParaListDisplayState.Selection* _ptr;
    public unsafe SelectionHandle() : base()
    {
        this._ptr = null;
        return;
    }

    private unsafe void Destroy()
    {
        // The field is set to null after deletion, so later reads return null rather than a freed
        // address.
        Module1.delete(this._ptr);
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe SelectionHandle op_Assign(ParaListDisplayState.Selection* t)
    {
        Attach(t);
        return this;
    }

    public unsafe static implicit operator ParaListDisplayState.Selection*(SelectionHandle an)
    {
        return an._ptr;
    }

    public unsafe void Attach(ParaListDisplayState.Selection* t)
    {
        ParaListDisplayState.Selection* ptr;
        // Assigning the same pointer again leaves it alone, so the handle never keeps an object it
        // has just deleted. For example, Attach(s) twice keeps s, and Attach(t) then deletes s and
        // stores t.
        if (this._ptr != t)
        {
            ptr = this._ptr;
            Module1.delete(ptr);
            this._ptr = t;
        }
        return;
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
        this.Dispose(true);
        GC.SuppressFinalize(this);
        return;
    }
}
