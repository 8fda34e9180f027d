namespace Sytato.Utility
{
    /// <summary>
    /// What a pool does when no object is free: fail, grow or block.
    /// </summary>
    public enum WhenExhaustedAction
    {
        Fail,
        Grow,
        Block
    }
}
