/*
 * Enforces a per-request timeout in an HttpClient handler pipeline: SetTimeout stores a TimeSpan
 * in the request's property bag, and SendAsync reads it back, cancels the inner send once it
 * elapses, and reports that as a WebException with Timeout status.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.Utility.Net
{
    internal sealed class TimeoutHandler : DelegatingHandler
    {
        public static void SetTimeout(HttpRequestMessage request, TimeSpan? timeout)
        {
            if (request == null) throw new ArgumentNullException("request");
            request.Properties["WebServiceRequestBaseTimeout"] = timeout;
        }

        /// <summary>
        /// A request that outlasts its timeout fails with a WebException of status Timeout.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            object value;
            TimeSpan? timeout = request.Properties.TryGetValue("WebServiceRequestBaseTimeout", out value) ? (TimeSpan?) value : null;
            // A missing entry or a stored null means no timeout.
            if (!timeout.HasValue)
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

            // The linked source lets either the caller's token or the timer cancel the send.
            using (var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeoutSource.CancelAfter(timeout.Value);
                try
                {
                    return await base.SendAsync(request, timeoutSource.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException ex) when (!cancellationToken.IsCancellationRequested)
                {
                    // Reached only when the caller's token is not cancelled, so the timer caused
                    // the cancellation.
                    throw new WebException("The request timed out.", ex, WebExceptionStatus.Timeout, null);
                }
            }
        }
    }
}
