using System;
using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// Settings of a <see cref="JsonWebServiceClientBase"/>.
    /// </summary>
    public class JsonWebServiceClientSettings
    {
        /// <summary>
        /// The settings of every request, unless <see cref="RequestSettingsCreator"/> is set.
        /// </summary>
        public WebServiceRequestSettings RequestSettings { get; set; }

        /// <summary>
        /// When set, called for the settings of each request.
        /// </summary>
        public Func<WebServiceRequestSettings> RequestSettingsCreator { get; set; }

        public JsonInputSettings JsonInputSettings { get; set; }

        protected JsonOutputSettings JsonOutputSettings { get; set; }
    }
}
