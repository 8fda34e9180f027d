using System;
using Sytato.Utility.Net;

namespace Sytato.Utility.Json.Web
{
    public static class AutoWebServiceResponseUtility
    {
        /// <summary>
        /// Returns the selected result, such as the OK property; throws <see cref="WebServiceException"/>
        /// if it is null.
        /// </summary>
        public static TResult GetExpectedResult<TResponse, TResult>(this TResponse response, Func<TResponse, TResult> getResult)
        {
            TResult result = getResult(response);
            if (result == null)
                throw new WebServiceException("The web service did not return the expected result for " + typeof(TResponse).Name + ".", null);
            return result;
        }
    }
}
