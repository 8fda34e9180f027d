/*
 * Hands out HttpClient instances from a cached IHttpClientFactory, with one factory per
 * combination of cookie container and redirect setting. Create finds the container's dictionary in
 * a weak table, so the entry can be dropped once the container itself is collected. It then builds
 * the factory for the redirect flag on first use. Clients from each factory have no client-level
 * timeout, pass through a TimeoutHandler, decompress gzip and deflate automatically, and use
 * either the given cookies or none.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Sytato.Utility.Net
{
    internal static class HttpClientFactoryUtility
    {
        /// <summary>
        /// Serves as the weak-table key when the settings carry no container; it is never given to
        /// a handler.
        /// </summary>
        private static readonly CookieContainer s_nullCookieContainer = new CookieContainer();

        private static readonly ConditionalWeakTable<CookieContainer, ConcurrentDictionary<bool, IHttpClientFactory>> s_factoriesByCookieContainer =
            new ConditionalWeakTable<CookieContainer, ConcurrentDictionary<bool, IHttpClientFactory>>();

        public static HttpClient Create( Settings settings )
        {
            var factories = s_factoriesByCookieContainer.GetOrCreateValue( settings.CookieContainer ?? s_nullCookieContainer );
            // The cache key covers both Settings fields, so a factory built from earlier settings
            // with the same values behaves identically. During a race,
            // ConcurrentDictionary.GetOrAdd may run the builder more than once but stores only one
            // result.
            var factory = factories.GetOrAdd( settings.DisableAutoRedirect, _ => CreateHttpClientFactory( settings ) );
            return factory.CreateClient( Options.DefaultName );
        }

        private static IHttpClientFactory CreateHttpClientFactory( Settings settings )
        {
            var services = new ServiceCollection();

            services.AddTransient<TimeoutHandler>();
            // HttpClient's own timeout is switched off; the registered TimeoutHandler is added as
            // a delegating handler in front of the primary handler.
            services.AddHttpClient( Options.DefaultName, client => client.Timeout = System.Threading.Timeout.InfiniteTimeSpan )
                .AddHttpMessageHandler<TimeoutHandler>()
                .ConfigurePrimaryHttpMessageHandler( () =>
                {
                    var handler = new HttpClientHandler();
                    if ( settings.CookieContainer != null )
                        handler.CookieContainer = settings.CookieContainer;
                    else
                        handler.UseCookies = false;
                    handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    if ( settings.DisableAutoRedirect )
                        handler.AllowAutoRedirect = false;
                    return handler;
                } );

            var serviceProvider = services.BuildServiceProvider();
            return serviceProvider.GetRequiredService<IHttpClientFactory>();
        }

        public sealed class Settings
        {
            public bool DisableAutoRedirect { get; set; }
            public CookieContainer CookieContainer { get; set; }
        }
    }
}
