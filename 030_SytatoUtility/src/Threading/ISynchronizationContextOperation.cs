/*
 * Lets a caller read an operation's status or request that it abort.
 */
namespace Sytato.Utility.Threading
{
    public interface ISynchronizationContextOperation
    {
        SynchronizationContextOperationStatus GetStatus();
        bool Abort();
    }
}
