/*
 * Carries a value set at construction in an action whose Start returns ContinueAction.Completed at
 * once.
 */
using Sytato.Utility.Threading;

namespace Sytato.Utility.Threading
{
    sealed class ResultAsyncAction<T> : ResultAsyncActionBase
    {
        internal ResultAsyncAction(T result)
        {
            Result = result;
        }
        /// <summary>
        /// The private setter leaves the constructor as the only place that assigns it.
        /// </summary>
        internal T Result { get; private set; }
        protected override ContinueAction Start() { return ContinueAction.Completed; }
    }
}
