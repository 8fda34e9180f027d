namespace Lorvinix.TouchPoints.V2.Client {
    using Sytato.Utility.Json;
    using Sytato.Utility.Net;

    /// <summary>
    /// Body of the configuration reply; GetConfiguration returns its value.
    /// </summary>
    public sealed class GetConfigurationResponse {
        public decimal OK { get; set; }
    }
}
