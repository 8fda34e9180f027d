using System;

namespace Sytato.DigitalLibrary.Resources.Core
{
    /// <summary>
    /// This class tracks the three pieces of data we store in the POSITION.CTX EDB Portion.
    /// This data is highly sensitive and can not be easily changed without breaking backwards compatability.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class DurablePositionContextData
    {
        /// <summary>
        /// Initializes a new instance of the DurablePositionContextData class
        /// </summary>
        public DurablePositionContextData(string context, uint offsetInContext, uint articleLength)
        {
            // Values are stored exactly as given, with no range check of the offset against the
            // article length and no null check on the context.
            m_articleLength = articleLength;
            m_offsetInContext = offsetInContext;
            m_context = context;
        }

        /// <summary>
        /// Gets the context data section
        /// </summary>
        public string Context
        {
            get { return m_context; }
        }

        /// <summary>
        /// Gets the embedded position offset
        /// </summary>
        public uint OffsetInContext
        {
            get { return m_offsetInContext; }
        }

        /// <summary>
        /// Gets the article length
        /// </summary>
        public uint ArticleLength
        {
            get { return m_articleLength; }
        }

        #region Local storage

        /// <summary>
        /// Local data store
        /// </summary>
        private readonly string m_context;

        /// <summary>
        /// Local data store
        /// </summary>
        private readonly uint m_offsetInContext;

        /// <summary>
        /// Local data store
        /// </summary>
        private readonly uint m_articleLength;

        #endregion
    }
}
