namespace Sytato.SearchEngine
{
    using System;

    /// <summary>
    /// Flags used to indicate the default behavior for the IndexBlockReader.Read method. The input
    /// should be a powers of two (or zero).
    /// </summary>
    [Flags]
    internal enum BlockRunStreamFlags
    {
        /// <summary>
        /// Default behavior.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Free the loaded BlockRun instances after the caller is done reading from it. This should
        /// only be done if no other references to the BlockRun instances will be maintained.
        /// </summary>
        FreeAfterRead = 0x01,
    }
}
