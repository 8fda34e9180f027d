/*
 * Adds the GetAwaiter extension that the await pattern looks for, so code can await a
 * SynchronizationContext.
 */
using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
    public static class SynchronizationContextUtility
    {
        public static SynchronizationContextAwaiter GetAwaiter(this SynchronizationContext context)
        {
            // A null context fails here rather than when awaited.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            return new SynchronizationContextAwaiter(context);
        }
    }
}
