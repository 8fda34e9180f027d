using System;

namespace Sytato.Utility.Net
{
    /// <summary>
    /// Settings for one <see cref="System.Net.HttpWebRequest"/> created by an <see cref="IHttpWebRequestFactory"/>.
    /// </summary>
    public class HttpWebRequestSettings
    {
        /// <summary>
        /// The request timeout; null keeps the default.
        /// </summary>
        public TimeSpan? Timeout { get; set; }
    }
}
