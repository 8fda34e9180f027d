namespace ClrUtil
{
    using Sytato.DigitalLibrary.Lorvinix;
    using System;

    /// <summary>
    /// Owns the renderer's title of a book display (its first and last article); freed with the engine's delete.
    /// </summary>
    internal sealed class TitleLoaderPointer : IDisposable
    {
        private unsafe CTitle* _ptr;

        public unsafe TitleLoaderPointer(uint nFirstArticle, uint nLastArticle)
        {
            _ptr = (CTitle*)Module1.@new(sizeof(CTitle));
            _ptr->nFirstArticle = nFirstArticle;
            _ptr->nLastArticle = nLastArticle;
        }

        public unsafe CTitle* GetTitle()
        {
            return _ptr;
        }

        public unsafe void Dispose()
        {
            Module1.delete(_ptr);
            _ptr = null;
        }
    }

    /// <summary>
    /// Owns the loaded region that a book display shows; freed with the engine's delete.
    /// </summary>
    internal sealed class VisibleRegionPointer : IDisposable
    {
        private unsafe LorvinixDisplayLoadedRegion* _ptr;

        public unsafe VisibleRegionPointer()
        {
            _ptr = (LorvinixDisplayLoadedRegion*)Module1.@new(sizeof(LorvinixDisplayLoadedRegion));
        }

        public unsafe LorvinixDisplayLoadedRegion* GetRegion()
        {
            return _ptr;
        }

        public unsafe void Dispose()
        {
            Module1.delete(_ptr);
            _ptr = null;
        }
    }
}
