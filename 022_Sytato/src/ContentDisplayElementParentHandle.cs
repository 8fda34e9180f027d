/*
 * Holds a native ContentDisplayElementParent pointer, which is null until op_Assign hands one to
 * Attach. The implicit conversion lets the handle be passed directly where the raw pointer is
 * expected. Dispose(true) calls Destroy and then suppresses finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Sytato.DigitalLibrary.Lorvinix;

internal partial class ContentDisplayElementParentHandle : IDisposable
{
    private unsafe ContentDisplayElementParent* _ptr;
    public unsafe ContentDisplayElementParentHandle() : base()
    {
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe ContentDisplayElementParentHandle op_Assign(ContentDisplayElementParent* t)
    {
        Attach(t);
        return this;
    }

    public unsafe static implicit operator ContentDisplayElementParent*(ContentDisplayElementParentHandle an)
    {
        // Returns the held pointer as it is, so the result is null until a pointer has been
        // attached. A null handle reference throws NullReferenceException here.
        return an._ptr;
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
