namespace Sytato.Utility
{
    /// <summary>
    /// What a pool does when no object is free: fail, grow or block.
    /// </summary>
    public enum WhenExhaustedAction
    {
        Fail,
        Grow,
        Block,
        /// <summary>
        /// Waits for an object to be returned and tries again (the same as <see cref="Block"/>).
        /// </summary>
        Retry = Block,
    }
}
