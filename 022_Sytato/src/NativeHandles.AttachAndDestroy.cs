// The other halves of the native-pointer handles (Attach and the release their Dispose calls), written from their
// callers: each frees its native object with the engine's delete.
using Sytato.DigitalLibrary.Lorvinix;

internal partial class ColumnLayoutCalculatorHandle
{
    /// <summary>
    /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
    /// </summary>
    public unsafe void Attach(ColumnLayoutCalculator* t)
    {
        ColumnLayoutCalculator* ptr = this._ptr;
        if (ptr != t)
        {
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = t;
        }
    }

    /// <summary>
    /// Frees the held native object and empties the handle.
    /// </summary>
    private unsafe void Destroy()
    {
        ColumnLayoutCalculator* ptr = this._ptr;
        if (ptr != null)
        {
            Module1.delete(ptr);
        }
        this._ptr = null;
    }
}

internal partial class ContentDisplayElementParentHandle
{
    /// <summary>
    /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
    /// </summary>
    public unsafe void Attach(ContentDisplayElementParent* t)
    {
        ContentDisplayElementParent* ptr = this._ptr;
        if (ptr != t)
        {
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = t;
        }
    }

    /// <summary>
    /// Frees the held native object and empties the handle.
    /// </summary>
    private unsafe void Destroy()
    {
        ContentDisplayElementParent* ptr = this._ptr;
        if (ptr != null)
        {
            Module1.delete(ptr);
        }
        this._ptr = null;
    }
}

internal partial class DataTypeManagerCallbackHandle
{
    /// <summary>
    /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
    /// </summary>
    public unsafe void Attach(DataTypeManagerCallback* t)
    {
        DataTypeManagerCallback* ptr = this._ptr;
        if (ptr != t)
        {
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = t;
        }
    }

    /// <summary>
    /// Frees the held native object and empties the handle.
    /// </summary>
    private unsafe void Destroy()
    {
        DataTypeManagerCallback* ptr = this._ptr;
        if (ptr != null)
        {
            Module1.delete(ptr);
        }
        this._ptr = null;
    }
}

internal partial class LorvinixDcHandle
{
    /// <summary>
    /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
    /// </summary>
    public unsafe void Attach(LorvinixDC* t)
    {
        LorvinixDC* ptr = this._ptr;
        if (ptr != t)
        {
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = t;
        }
    }

    /// <summary>
    /// Frees the held native object and empties the handle.
    /// </summary>
    internal unsafe void Destroy()
    {
        LorvinixDC* ptr = this._ptr;
        if (ptr != null)
        {
            Module1.delete(ptr);
        }
        this._ptr = null;
    }
}

internal partial class ParaListDisplayStateHandle
{
    /// <summary>
    /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
    /// </summary>
    public unsafe void Attach(ParaListDisplayState* t)
    {
        ParaListDisplayState* ptr = this._ptr;
        if (ptr != t)
        {
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = t;
        }
    }

    /// <summary>
    /// Frees the held native object and empties the handle.
    /// </summary>
    private unsafe void Destroy()
    {
        ParaListDisplayState* ptr = this._ptr;
        if (ptr != null)
        {
            Module1.delete(ptr);
        }
        this._ptr = null;
    }
}

internal partial class VerseBoundaryDataProviderHandle
{
    /// <summary>
    /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
    /// </summary>
    public unsafe void Attach(IVerseBoundaryDataProvider* t)
    {
        IVerseBoundaryDataProvider* ptr = this._ptr;
        if (ptr != t)
        {
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = t;
        }
    }

    /// <summary>
    /// Frees the held native object and empties the handle.
    /// </summary>
    private unsafe void Destroy()
    {
        IVerseBoundaryDataProvider* ptr = this._ptr;
        if (ptr != null)
        {
            Module1.delete(ptr);
        }
        this._ptr = null;
    }
}

namespace ClrUtil
{
    internal partial class MarkupFormatListHandle
    {
        /// <summary>
        /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
        /// </summary>
        public unsafe void Attach(CMarkupFormatList* t)
        {
            CMarkupFormatList* ptr = this._ptr;
            if (ptr != t)
            {
                if (ptr != null)
                {
                    Module1.delete(ptr);
                }
                this._ptr = t;
            }
        }

        /// <summary>
        /// Frees the held native object and empties the handle.
        /// </summary>
        private unsafe void Destroy()
        {
            CMarkupFormatList* ptr = this._ptr;
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = null;
        }
    }

    internal partial class SinaiParentPointer
    {
        /// <summary>
        /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
        /// </summary>
        public unsafe void Attach(MySinaiParent* t)
        {
            MySinaiParent* ptr = this._ptr;
            if (ptr != t)
            {
                if (ptr != null)
                {
                    Module1.delete(ptr);
                }
                this._ptr = t;
            }
        }

        /// <summary>
        /// Frees the held native object and empties the handle.
        /// </summary>
        private unsafe void ReleasePointer()
        {
            MySinaiParent* ptr = this._ptr;
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = null;
        }
    }

    internal partial class ImageLoaderHandle
    {
        /// <summary>
        /// Frees the held native object (if any) before holding t; attaching the held pointer again does nothing.
        /// </summary>
        public unsafe void Attach(global::Sytato.DigitalLibrary.Lorvinix.ImageLoader* t)
        {
            global::Sytato.DigitalLibrary.Lorvinix.ImageLoader* ptr = this._ptr;
            if (ptr != t)
            {
                if (ptr != null)
                {
                    Module1.delete(ptr);
                }
                this._ptr = t;
            }
        }

        /// <summary>
        /// Frees the held native object and empties the handle.
        /// </summary>
        private unsafe void Destroy()
        {
            global::Sytato.DigitalLibrary.Lorvinix.ImageLoader* ptr = this._ptr;
            if (ptr != null)
            {
                Module1.delete(ptr);
            }
            this._ptr = null;
        }
    }
}
