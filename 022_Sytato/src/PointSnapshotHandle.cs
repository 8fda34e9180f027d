/*
 * Owns one native PointSnapshot pointer and frees it in two steps: the embedded parsed-reference
 * block is cleaned up first, then the object itself is deleted. Attach and Destroy both use that
 * sequence, so replacing the pointer and disposing the handle each release the old object. GetPtr,
 * op_MemberSelection and the implicit conversion only lend the pointer out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal class PointSnapshotHandle : IDisposable
{
    private unsafe PointSnapshot* _ptr;
    public unsafe PointSnapshotHandle() : base()
    {
        this._ptr = null;
        return;
    }

    private unsafe void Destroy()
    {
        PointSnapshot* ptr = this._ptr;
        if (ptr != null)
        {
            // The embedded parsed-reference member at byte offset 148 is cleaned up by DestroyParsedReferences before
            // the enclosing object is deleted; deleting first would leave that call on freed
            // memory.
            Module1.DestroyParsedReferences((LlsUtil.CParsedReferences*)((byte*)ptr + 148));
            Module1.delete(ptr);
        }
        // The field is cleared after freeing, so a second Destroy or Dispose finds null and skips
        // the cleanup.
        this._ptr = null;
        return;
    }

    [SpecialName]
    public unsafe PointSnapshotHandle op_Assign(PointSnapshot* t)
    {
        Attach(t);
        return this;
    }

    [SpecialName]
    public unsafe static PointSnapshot* op_MemberSelection(PointSnapshotHandle an)
    {
        return an._ptr;
    }

    public unsafe static implicit operator PointSnapshot*(PointSnapshotHandle an)
    {
        return an._ptr;
    }

    public unsafe PointSnapshot* GetPtr()
    {
        return this._ptr;
    }

    public unsafe void Attach(PointSnapshot* t)
    {
        PointSnapshot* ptr;
        // Attaching the pointer already held does nothing, because freeing it first would leave
        // the handle holding deleted memory. For example, Attach(p) twice keeps p alive, Attach(q)
        // then frees p and holds q, and Attach(null) frees the current object and leaves the
        // handle empty.
        if (this._ptr != t)
        {
            ptr = this._ptr;
            // An empty handle has nothing to clean up, so the new pointer is simply stored.
            if (ptr != null)
            {
                Module1.DestroyParsedReferences((LlsUtil.CParsedReferences*)((byte*)ptr + 148));
                Module1.delete(ptr);
            }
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
