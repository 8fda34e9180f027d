/*
 * Owns a CancellationTokenSource and builds a work state once from its token. Callers hand out
 * WorkState to the work, then call Cancel to signal it. Dispose frees the token source.
 */
using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
    public sealed class StandardWorkStateSource : IDisposable
    {
        private readonly CancellationTokenSource m_cancellationTokenSource;
        private readonly IWorkState m_workState;

        public StandardWorkStateSource()
        {
            m_cancellationTokenSource = new CancellationTokenSource();
            // The full name is needed because inside this class the plain name WorkState means the
            // property.
            m_workState = Sytato.Utility.Threading.WorkState.FromCancellationToken(m_cancellationTokenSource.Token);
        }

        public void Cancel()
        {
            m_cancellationTokenSource.Cancel();
        }

        public IWorkState WorkState
        {
            get { return m_workState; }
        }

        public void Dispose()
        {
            m_cancellationTokenSource.Dispose();
        }
    }
}
