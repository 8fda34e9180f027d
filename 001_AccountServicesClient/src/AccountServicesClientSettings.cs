/*
 * Holds the options each request class copies at construction; RequestBase prefers the fixed
 * RequestSettings and calls RequestSettingsCreator only when that is null.
 */
using System;
using Sytato.Utility.Json;
using Sytato.Utility.Net;

namespace AccountServices.Client
{
    public class AccountServicesClientSettings
    {
        public string Storefront { get; set; }
        public WebServiceRequestSettings RequestSettings { get; set; }
        public Func<WebServiceRequestSettings> RequestSettingsCreator { get; set; }
        public JsonInputSettings JsonInputSettings { get; set; }
        public JsonOutputSettings JsonOutputSettings { get; set; }
    }
}
