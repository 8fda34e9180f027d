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
    }
}
