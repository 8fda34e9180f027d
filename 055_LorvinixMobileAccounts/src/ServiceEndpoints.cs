using System;
using System.Configuration;

namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// Where the services are: each one under its own path ("accounts/", "touchpoints/") below a base address
    /// taken from the app's configuration ("ServicesBaseUri", or "ServicesBaseUri.{kind}" for an endpoint kind
    /// such as "Beta"), this machine when it names none.
    /// </summary>
    public static class ServiceEndpoints
    {
        public const string AccountServices = "accounts";
        public const string TouchPoints = "touchpoints";

        /// <summary>
        /// The base address when the configuration names none (set by a program or test that serves elsewhere).
        /// </summary>
        public static Uri DefaultBaseUri { get; set; } = new Uri("http://localhost:5000/");

        public static Uri GetServiceUri(string service, string kind = null)
        {
            string configured = (kind == null ? null : ConfigurationManager.AppSettings["ServicesBaseUri." + kind]) ?? ConfigurationManager.AppSettings["ServicesBaseUri"];
            return new Uri(configured == null ? DefaultBaseUri : new Uri(configured), service + "/");
        }
    }
}
