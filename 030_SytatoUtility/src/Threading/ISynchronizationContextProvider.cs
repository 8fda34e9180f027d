namespace Sytato.Utility.Threading
{
    /// <summary>
    /// Defines a method to provide an <see cref=" ISynchronizationContext"/> to schedule work for deferred execution.
    /// </summary>
    public interface ISynchronizationContextProvider
    {
        /// <summary>
        /// The <see cref=" ISynchronizationContext"/> to interact with.
        /// </summary>
        ISynchronizationContext SynchronizationContext { get; }
    }
}
