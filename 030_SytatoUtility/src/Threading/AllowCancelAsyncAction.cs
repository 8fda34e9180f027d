/*
 * An action whose Start always returns ContinueAction.Immediate; AsyncActions.AllowCancel creates
 * a fresh one on each access.
 */
namespace Sytato.Utility.Threading
{
    internal sealed class AllowCancelAsyncAction : AsyncAction
    {
        protected override ContinueAction Start()
        {
            return ContinueAction.Immediate;
        }
    }
}
