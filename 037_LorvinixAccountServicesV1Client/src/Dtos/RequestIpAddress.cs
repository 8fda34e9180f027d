namespace Lorvinix.AccountServices.V1.Client.Dtos
{
    /// <summary>
    /// Use the request IP address header to specify the IP address of the user on whose behalf the request is made.
    /// </summary>
    /// <example>
    /// client.DefaultRequestHeaders.Add(RequestIpAddress.RequestIpAddressHeader, "203.0.113.10");
    /// </example>
    public static class RequestIpAddress
    {
        public const string RequestIpAddressHeader = "X-LorvinixRequestIpAddress";
    }
}
