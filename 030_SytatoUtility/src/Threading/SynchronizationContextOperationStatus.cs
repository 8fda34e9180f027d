namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Pending comes first, so a default-initialized status reads as not yet started.
    /// </summary>
    public enum SynchronizationContextOperationStatus
    {
        Pending,
        Executing,
        Completed,
        Aborted,
        // Names that callers use for the same states.
        Created = Pending,
        Cancelled = Aborted,
    }
}
