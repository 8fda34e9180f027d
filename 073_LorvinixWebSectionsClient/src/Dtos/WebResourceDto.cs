/*
 * Maps one entry of the "resources" JSON array to properties, each bound by JsonProperty to its
 * camel-case JSON name.
 */
using System;
using Newtonsoft.Json;

namespace Lorvinix.WebSections.Client.Dtos
{
    public sealed class WebResourceDto
    {
        [JsonProperty(PropertyName = "queryType")]
        public string QueryType { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "urlTemplate")]
        public string UrlTemplate { get; set; }

        /// <summary>
        /// Unlike the string-typed fields, this value must deserialize into a Uri.
        /// </summary>
        [JsonProperty(PropertyName = "xsltUrl")]
        public Uri XsltUrl { get; set; }

        /// <summary>
        /// UserName and Password are carried as plain strings, exactly as the JSON provides them.
        /// </summary>
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }
    }
}
