using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility.Threading;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// A web service request that sends itself and turns the response into a <typeparamref name="TResponse"/>.
    /// </summary>
    /// <remarks>Every status, including errors, is handed to <see cref="HandleResponseCore"/>; a
    /// status it does not handle throws <see cref="WebServiceException"/>, as does a failure to get
    /// any response. A request canceled through its work state throws <see cref="WebServiceException"/>
    /// around a <see cref="WebException"/> with status <see cref="WebExceptionStatus.RequestCanceled"/>.</remarks>
    public abstract class WebServiceRequestBase<TResponse> : WebServiceRequestBase
    {
        protected WebServiceRequestBase(Uri uri)
            : base(uri)
        {
        }

        public TResponse GetResponse()
        {
            return GetResponse(WorkState.None);
        }

        public TResponse GetResponse(IWorkState state)
        {
            return GetResponseAsync(state).GetAwaiter().GetResult();
        }

        public Task<TResponse> GetResponseAsync()
        {
            return GetResponseAsync(WorkState.None);
        }

        public Task<TResponse> GetResponseAsync(CancellationToken cancellationToken)
        {
            return GetResponseAsync(WorkState.FromCancellationToken(cancellationToken));
        }

        public async Task<TResponse> GetResponseAsync(IWorkState state)
        {
            if (state == null)
                throw new ArgumentNullException("state");

            CookieManager cookieManager = Settings == null ? null : Settings.CookieManager;
            HttpClient client = HttpClientFactoryUtility.Create(new HttpClientFactoryUtility.Settings { CookieContainer = cookieManager == null ? null : cookieManager.CookieContainer });

            HttpResponseMessage message;
            try
            {
                message = await client.SendAsync(CreateRequestMessage(state), HttpCompletionOption.ResponseHeadersRead, state.CancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException || ex is WebException || ex is IOException)
            {
                Exception inner = state.Canceled ? new WebException("The request was canceled.", ex, WebExceptionStatus.RequestCanceled, null) :
                    ex as WebException ?? ex.InnerException as WebException ?? ex;
                throw new WebServiceException(null, Method, Uri, null, null, null, null, null, inner);
            }

            Stream stream = await message.Content.ReadAsStreamAsync().ConfigureAwait(false);
            var webResponse = new HttpResponseMessageWebResponse(message, stream);
            if (cookieManager != null)
                cookieManager.OnResponseReceived(Uri, webResponse.Headers);

            var info = new WebServiceResponseHandlerInfo<TResponse>(webResponse);
            try
            {
                if (!HandleResponseCore(info))
                    throw HttpWebResponseUtility.CreateWebServiceExceptionWithContentPreview(webResponse);
                return info.Response;
            }
            finally
            {
                info.Close();
            }
        }

        /// <summary>
        /// Sets <see cref="WebServiceResponseHandlerInfo{TResponse}.Response"/> from the response
        /// and returns true, or returns false if the response is not one it handles.
        /// </summary>
        protected abstract bool HandleResponseCore(WebServiceResponseHandlerInfo<TResponse> info);

        private HttpRequestMessage CreateRequestMessage(IWorkState state)
        {
            var request = new HttpRequestMessage(new HttpMethod(Method), Uri);
            if (Content != null)
                request.Content = new WebServiceHttpContent(Content, IsContentCompressed, state);

            WebServiceRequestSettings settings = Settings;
            if (settings != null)
            {
                AddHeaders(request, settings.DefaultHeaders);
                if (settings.AuthorizationHeader != null)
                    SetHeader(request, "Authorization", settings.AuthorizationHeader);
                TimeoutHandler.SetTimeout(request, settings.DefaultTimeout);
            }
            AddHeaders(request, AdditionalHeaders);
            if (UserAgent != null)
                SetHeader(request, "User-Agent", UserAgent);
            if (Referer != null)
                SetHeader(request, "Referer", Referer);
            if (Accept != null)
                SetHeader(request, "Accept", Accept);
            return request;
        }

        private static void AddHeaders(HttpRequestMessage request, WebHeaderCollection headers)
        {
            if (headers != null)
            {
                foreach (string name in headers.AllKeys)
                    SetHeader(request, name, headers[name]);
            }
        }

        private static void SetHeader(HttpRequestMessage request, string name, string value)
        {
            request.Headers.Remove(name);
            if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
            {
                request.Content.Headers.Remove(name);
                request.Content.Headers.TryAddWithoutValidation(name, value);
            }
        }

        /// <summary>
        /// Writes a <see cref="WebServiceContent"/> as the request body, compressed if asked.
        /// </summary>
        private sealed class WebServiceHttpContent : HttpContent
        {
            public WebServiceHttpContent(WebServiceContent content, bool isCompressed, IWorkState state)
            {
                m_content = content;
                m_isCompressed = isCompressed;
                m_state = state;

                string contentType = content.ContentType;
                if (contentType != null && isCompressed)
                    contentType = CompressedWebRequestUtility.CreateCompressedContentType(new ContentType(contentType)).ToString();
                if (contentType != null)
                    Headers.TryAddWithoutValidation("Content-Type", contentType);
            }

            protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                if (m_isCompressed)
                {
                    using (Stream source = m_content.CreateStream())
                        CompressedWebRequestUtility.CompressStream(source, (int) (m_content.ContentLength ?? source.Length), stream, m_state);
                }
                else
                {
                    m_content.WriteToStream(stream, m_state);
                }
                return Task.FromResult(0);
            }

            protected override bool TryComputeLength(out long length)
            {
                length = m_content.ContentLength ?? -1;
                return !m_isCompressed && m_content.ContentLength.HasValue;
            }

            private readonly WebServiceContent m_content;
            private readonly bool m_isCompressed;
            private readonly IWorkState m_state;
        }
    }
}
