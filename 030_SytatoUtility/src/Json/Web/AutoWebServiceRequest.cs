using System;
using System.Linq;
using System.Net;
using System.Reflection;
using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    /// <summary>
    /// A request whose response fills the property of <typeparamref name="TResponse"/> named for
    /// the response status.
    /// </summary>
    /// <remarks>The property is the one marked <see cref="JsonMapAttribute"/> with the numeric status,
    /// else the one with the name of the <see cref="HttpStatusCode"/> (ignoring case); a derived
    /// class's property hides a base one. A bool property is set to true, a string gets the content
    /// text, a byte array the content, and any other type the content read as JSON. String
    /// properties named for response headers (without dashes, ignoring case), such as ETag or
    /// Location, get the header values. A status with no property throws <see cref="WebServiceException"/>.</remarks>
    public class AutoWebServiceRequest<TResponse> : WebServiceRequestBase<TResponse>
    {
        public AutoWebServiceRequest(Uri uri)
            : base(uri)
        {
        }

        /// <summary>
        /// How the JSON content is read; null ignores extra properties.
        /// </summary>
        public JsonInputSettings JsonInputSettings { get; set; }

        protected override bool HandleResponseCore(WebServiceResponseHandlerInfo<TResponse> info)
        {
            HttpWebResponse webResponse = info.WebResponse;
            PropertyInfo[] properties = GetProperties();
            int statusCode = (int) webResponse.StatusCode;
            PropertyInfo statusProperty = properties.FirstOrDefault(x => x.GetCustomAttributes(typeof(JsonMapAttribute), true)
                    .Any(attribute => ((JsonMapAttribute) attribute).Name == statusCode.ToString()))
                ?? properties.FirstOrDefault(x => Enum.GetValues(typeof(HttpStatusCode)).Cast<HttpStatusCode>()
                    .Any(status => (int) status == statusCode && string.Equals(x.Name, status.ToString(), StringComparison.OrdinalIgnoreCase)));
            if (statusProperty == null || !statusProperty.CanWrite)
                return false;

            var response = (TResponse) Activator.CreateInstance(typeof(TResponse), true);
            Type propertyType = statusProperty.PropertyType;
            if (propertyType == typeof(bool))
            {
                statusProperty.SetValue(response, true);
            }
            else
            {
                byte[] content = webResponse.ReadResponseAsBytes();
                info.MarkContentAsRead();
                object value;
                if (propertyType == typeof(byte[]))
                    value = content;
                else if (propertyType == typeof(string))
                    value = JsonHttpWebResponseUtility.ReadText(content);
                else
                {
                    try
                    {
                        value = JsonHttpWebResponseUtility.ReadJson(content, propertyType, JsonInputSettings);
                    }
                    catch (Newtonsoft.Json.JsonException ex)
                    {
                        throw HttpWebResponseUtility.CreateWebServiceException(webResponse, "The response content is not valid JSON for " + propertyType.Name + ".", ex);
                    }
                }
                statusProperty.SetValue(response, value);
            }

            foreach (string header in webResponse.Headers.AllKeys)
            {
                string name = header.Replace("-", "");
                PropertyInfo headerProperty = properties.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (headerProperty != null && headerProperty != statusProperty && headerProperty.PropertyType == typeof(string) && headerProperty.CanWrite)
                    headerProperty.SetValue(response, webResponse.Headers[header]);
            }

            var autoResponse = response as AutoWebServiceResponse;
            if (autoResponse != null)
                autoResponse.OnResponseHandled(info);

            info.Response = response;
            return true;
        }

        /// <summary>
        /// The public instance properties, most-derived first, leaving out those a derived class hides.
        /// </summary>
        private static PropertyInfo[] GetProperties()
        {
            var properties = new System.Collections.Generic.List<PropertyInfo>();
            for (Type type = typeof(TResponse); type != null; type = type.BaseType)
            {
                properties.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(x => x.GetIndexParameters().Length == 0 && !properties.Any(y => string.Equals(y.Name, x.Name, StringComparison.OrdinalIgnoreCase))));
            }
            return properties.ToArray();
        }
    }
}
