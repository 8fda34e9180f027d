using System;
using System.Collections.Generic;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Provides a general abstraction of a class that can be used to search for instances of a specific term
    /// </summary>
    internal abstract class ProcessedTerm : IDisposable
    {
        public abstract SearchResultReader CreateReader();

        public abstract IEnumerable<SearchResultReader> CreateReaders();

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

            // Keeps a finalizer declared in a derived class from running after Dispose() has
            // already released resources.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Indicates that any ongoing operations should be canceled
        /// </summary>
        public void Cancel()
        {
            OnCancel();
        }

        /// <summary>
        /// Handles cancelling any ongoing operations
        /// </summary>
        protected virtual void OnCancel()
        {
        }

        /// <summary>
        /// Derived classes release their resources here; Dispose() always passes true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
