using System;
using System.Collections.ObjectModel;

namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Args that are passed back from the "active" instance that is
    /// activated by an attempt to create a second instance.
    /// </summary>
    public sealed class SingleInstanceActivatedEventArgs : EventArgs
    {
        private readonly ReadOnlyCollection<string> m_listArgs;

        /// <summary>
        /// CTOR
        /// </summary>
        public SingleInstanceActivatedEventArgs(System.Collections.Generic.IEnumerable<string> seqArgs)
        {
            // ToArray enumerates the sequence once and copies it, so later changes to the caller's
            // sequence never show through Arguments; a null sequence throws here.
            m_listArgs = ListUtility.AsReadOnly(System.Linq.Enumerable.ToArray(seqArgs));
        }

        /// <summary>
        /// The commandline args passed to the second process.
        /// </summary>
        public ReadOnlyCollection<string> Arguments { get { return m_listArgs; } }
    }
}
