/*
 * Declares a WPF element base with an input-box hook, a 12-byte text-range end point that is
 * copied by a native helper, and a set of single-owner handle classes. ResourceCoreDataHandle and
 * ImageLoaderHandle hold native pointers, while StreamHandle and TextSegmentIndexHandle hold
 * managed disposables, and each of these four releases what it holds when Dispose runs.
 * FormatConvertedBitmapHandle and WriteableBitmapHandle only keep a reference, because their
 * Dispose(bool) is empty. Ownership moves between handles through the copy-style constructors,
 * op_Assign, Detach and release, and each of these clears the source so that only one handle frees
 * an object. Dispose(false) releases nothing in any handle shown.
 */
namespace Sytato.DigitalLibrary.Lorvinix
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Diagnostics;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.ComTypes;
    using global::System.Windows;
    using global::System.Windows.Controls;
    using global::System.Windows.Controls.Primitives;
    using global::System.Windows.Data;
    using global::System.Windows.Documents;
    using global::System.Windows.Media;
    using global::System.Windows.Media.Effects;
    using global::System.Windows.Shapes;
    using global::Sytato.DigitalLibrary.Resources.Core;
    using global::Sytato.Utility;
    using Resource = global::Sytato.DigitalLibrary.Resource;

    /// <summary>
    /// Derived elements must implement OnInputBox, and because the member is internal, only types
    /// in this assembly can override it.
    /// </summary>
    public abstract class LorvinixDisplayElementBase : global::System.Windows.FrameworkElement
    {
        /// <summary>
        /// bIsMultiline is marshalled as a single byte (U1), and rect gives the area for the box.
        /// </summary>
        internal abstract void OnInputBox(string strId, string strPrompt, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool bIsMultiline, global::System.Windows.Rect rect);
    }
}

/// <summary>
/// Sequential layout with Size = 12 keeps the struct exactly as large as its three uint fields, so
/// native code and pointer arithmetic see the same 12-byte record.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12)]
internal struct LorvinixTextRangeEndPoint
{
    // The three 32-bit fields the native end point holds, at bytes 0, 4 and 8.
    internal uint TotalCharOffset;
    internal uint nArticle;
    internal uint nOffset;

    [global::System.Runtime.CompilerServices.SpecialName]
    public static unsafe void Assign(LorvinixTextRangeEndPoint* destination, LorvinixTextRangeEndPoint* source)
    {
        global::Module1.AssignEndPoint(destination, source);
    }
}

namespace ClrUtil
{
    /// <summary>
    /// Owns at most one native LorvinixResourceCoreData pointer and frees it when disposed, and a
    /// null pointer means it owns nothing.
    /// </summary>
    internal class ResourceCoreDataHandle : System.IDisposable
    {
        private unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* _ptr;
        /// <summary>
        /// Frees the pointer with DeleteResourceCoreData(ptr, 1u), then nulls the field so a second
        /// Dispose finds null and does nothing.
        /// </summary>
        private unsafe void DestroyPointer()
        {
            global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* ptr = this._ptr;
            if (ptr != null)
            {
                global::Module1.DeleteResourceCoreData(ptr, 1u);
            }
            this._ptr = null;
        }
        public unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* GetPtr()
        {
            return _ptr;
        }
        /// <summary>
        /// Frees the pointer only when disposing is true, so the pointer stays allocated on the
        /// Dispose(false) path.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                DestroyPointer();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Move constructor: this handle takes over other's pointer and clears other, so disposing
        /// other afterwards frees nothing and the pointer is freed only once.
        /// </summary>
        public unsafe ResourceCoreDataHandle(global::ClrUtil.ResourceCoreDataHandle other)
        {
            global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* ptr = other._ptr;
            other._ptr = null;
            this._ptr = ptr;
        }
        /// <summary>
        /// Takes ownership of ptr, which is freed when this handle is disposed, so the caller must
        /// not free it as well.
        /// </summary>
        public unsafe ResourceCoreDataHandle(global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* ptr)
        {
            this._ptr = ptr;
        }
        public unsafe ResourceCoreDataHandle()
        {
            this._ptr = null;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe global::ClrUtil.ResourceCoreDataHandle op_Assign(global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* ptr)
        {
            Attach(ptr);
            return this;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* op_MemberSelection(global::ClrUtil.ResourceCoreDataHandle handle)
        {
            return handle._ptr;
        }
        /// <summary>
        /// Gives up ownership and returns the pointer, so the caller becomes responsible for
        /// freeing it, and a later Dispose does nothing.
        /// </summary>
        public unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* Detach()
        {
            global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* ptr = this._ptr;
            this._ptr = null;
            return ptr;
        }
        /// <summary>
        /// Replaces the owned pointer. The old pointer is torn down with DestroyResourceCoreData
        /// followed by delete, which is a different pair of calls from the one DestroyPointer uses.
        /// </summary>
        public unsafe void Attach(global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* ptr)
        {
            global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* old;
            global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* current = this._ptr;
            // Attaching the pointer already held changes nothing; without this check, Attach(p)
            // while holding p would free p and then keep it.
            if (current != ptr)
            {
                old = current;
                if (old != null)
                {
                    global::Module1.DestroyResourceCoreData(old);
                    global::Module1.delete(old);
                }
                this._ptr = ptr;
            }
        }
    }
}
namespace msclr
{
    /// <summary>
    /// Owns one MemoryStream and disposes it when the handle is disposed.
    /// </summary>
    internal class StreamHandle : global::System.IDisposable
    {
        private global::System.IO.MemoryStream m_handle;
        /// <summary>
        /// Takes the stream from _right and clears _right, so the stream is disposed by this handle
        /// alone.
        /// </summary>
        public StreamHandle(global::msclr.StreamHandle _right)
        {
            global::System.IO.MemoryStream handle = _right.m_handle;
            _right.m_handle = null;
            this.m_handle = handle;
        }
        public StreamHandle(global::System.IO.MemoryStream _ptr)
        {
            this.m_handle = _ptr;
        }
        public global::System.IO.MemoryStream @get()
        {
            return m_handle;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public global::System.IO.MemoryStream op_MemberSelection()
        {
            return m_handle;
        }
        /// <summary>
        /// Hands the stream back to the caller and stops owning it, so a later Dispose leaves it
        /// open.
        /// </summary>
        public global::System.IO.MemoryStream release()
        {
            global::System.IO.MemoryStream handle = this.m_handle;
            this.m_handle = null;
            return handle;
        }
        /// <summary>
        /// Disposes the stream but keeps the reference, so get() after Dispose returns the disposed
        /// stream.
        /// </summary>
        private void DisposeHandle()
        {
            global::System.IDisposable disposable;
            global::System.IO.MemoryStream handle = this.m_handle;
            if (handle != null)
            {
                disposable = handle;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                DisposeHandle();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace msclr
{
    /// <summary>
    /// Only holds a FormatConvertedBitmap: Dispose releases nothing, and the bitmap lives as long
    /// as other references to it do.
    /// </summary>
    internal class FormatConvertedBitmapHandle : global::System.IDisposable
    {
        private global::System.Windows.Media.Imaging.FormatConvertedBitmap m_handle;
        public FormatConvertedBitmapHandle(global::System.Windows.Media.Imaging.FormatConvertedBitmap _ptr)
        {
            this.m_handle = _ptr;
        }
        public global::System.Windows.Media.Imaging.FormatConvertedBitmap @get()
        {
            return m_handle;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public global::System.Windows.Media.Imaging.FormatConvertedBitmap op_MemberSelection()
        {
            return m_handle;
        }
        /// <summary>
        /// Empty, so Dispose() only suppresses finalization.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
namespace msclr
{
    /// <summary>
    /// Only holds a WriteableBitmap: Dispose(bool) is empty, so disposing the handle leaves the
    /// bitmap untouched.
    /// </summary>
    internal class WriteableBitmapHandle : global::System.IDisposable
    {
        private global::System.Windows.Media.Imaging.WriteableBitmap m_handle;
        public WriteableBitmapHandle(global::System.Windows.Media.Imaging.WriteableBitmap _ptr)
        {
            this.m_handle = _ptr;
        }
        public global::System.Windows.Media.Imaging.WriteableBitmap @get()
        {
            return m_handle;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public global::System.Windows.Media.Imaging.WriteableBitmap op_MemberSelection()
        {
            return m_handle;
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace ClrUtil
{
    internal partial class ImageLoaderHandle : System.IDisposable
    {
        /// <summary>
        /// Native ImageLoader pointer, which is null until a pointer is assigned through op_Assign.
        /// </summary>
        private unsafe global::Sytato.DigitalLibrary.Lorvinix.ImageLoader* _ptr;
        public unsafe ImageLoaderHandle()
        {
            _ptr = null;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe global::ClrUtil.ImageLoaderHandle op_Assign(global::Sytato.DigitalLibrary.Lorvinix.ImageLoader* ptr)
        {
            Attach(ptr);
            return this;
        }
        /// <summary>
        /// Calls Destroy only when disposing is true.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                Destroy();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace msclr
{
    /// <summary>
    /// Owns at most one TextSegmentIndexManager and disposes it when this handle is disposed or
    /// given a different manager.
    /// </summary>
    internal class TextSegmentIndexHandle : global::System.IDisposable
    {
        private global::Sytato.SearchEngine.Resource.TextSegmentIndexManager m_handle;
        private void DisposeHandle()
        {
            global::System.IDisposable disposable;
            global::Sytato.SearchEngine.Resource.TextSegmentIndexManager handle = this.m_handle;
            if (handle != null)
            {
                disposable = handle;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                DisposeHandle();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        public TextSegmentIndexHandle(global::Sytato.SearchEngine.Resource.TextSegmentIndexManager _ptr)
        {
            this.m_handle = _ptr;
        }
        public TextSegmentIndexHandle()
        {
            m_handle = null;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public global::msclr.TextSegmentIndexHandle op_Assign(global::msclr.TextSegmentIndexHandle _right)
        {
            global::Sytato.SearchEngine.Resource.TextSegmentIndexManager handle = _right.m_handle;
            _right.m_handle = null;
            reset(handle);
            return this;
        }
        public global::Sytato.SearchEngine.Resource.TextSegmentIndexManager @get()
        {
            return m_handle;
        }
        [System.Runtime.CompilerServices.SpecialName]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool op_LogicalNot()
        {
            return m_handle == null;
        }
        /// <summary>
        /// Disposes the current manager unless it is _new_ptr, then stores _new_ptr. Passing null
        /// disposes the current manager and empties the handle.
        /// </summary>
        public void reset(global::Sytato.SearchEngine.Resource.TextSegmentIndexManager _new_ptr)
        {
            global::Sytato.SearchEngine.Resource.TextSegmentIndexManager current = this.m_handle;
            if (current != _new_ptr)
            {
                if (current != null)
                {
                    global::System.IDisposable disposable = current;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                this.m_handle = _new_ptr;
            }
        }
        /// <summary>
        /// Returns the manager and stops owning it, so disposing the handle afterwards leaves the
        /// manager alive.
        /// </summary>
        public global::Sytato.SearchEngine.Resource.TextSegmentIndexManager release()
        {
            global::Sytato.SearchEngine.Resource.TextSegmentIndexManager handle = this.m_handle;
            this.m_handle = null;
            return handle;
        }
    }
}
