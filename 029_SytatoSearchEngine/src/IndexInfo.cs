using System;
using System.Data;
using System.IO;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>An easy way to query high-level information about an Index without having to have a Searcher.</summary>
    public abstract partial class IndexInfo : IDisposable
    {
        /// <summary>
        /// Implementations report whether the index exists in their storage. The members below are
        /// the overridable cores for cloning, locking, opening streams or connections, and
        /// deleting.
        /// </summary>
        public abstract bool Exists { get; }
        protected abstract IndexInfo CloneCore();
        protected abstract Scope TryLockReadCore(out bool bLocked);
        protected abstract Scope TryLockWriteCore(out bool bLocked, bool bForceCreate);
        protected abstract Stream OpenStreamCore(IndexComponent component, IndexMode mode);
        protected abstract IDbConnection OpenConnectionCore(IndexComponent component, IndexMode mode);
        protected abstract bool UnsafeDeleteCore();
    }
}
