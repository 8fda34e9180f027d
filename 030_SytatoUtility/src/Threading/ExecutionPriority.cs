namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Defines values indicating the relative priority with which deferred work should be executed.
    /// </summary>
    public enum ExecutionPriority
    {
        /// <summary>
        /// Lower than Normal.
        /// </summary>
        Low,

        /// <summary>
        /// The default value.  The typical case.
        /// </summary>
        Normal,

        /// <summary>
        /// Higher than Normal.
        /// </summary>
        High,
    }
}
