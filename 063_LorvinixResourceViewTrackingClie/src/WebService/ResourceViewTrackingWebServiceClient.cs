using System;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.ResourceViewTracking.Contracts;

namespace Lorvinix.ResourceViewTracking.Client.WebService
{
  /// <summary>
  /// A client for the resource view tracking web service.
  /// </summary>
  public sealed class ResourceViewTrackingWebServiceClient : JsonWebServiceClientBase
  {
    /// <summary>
    /// Initializes a new instance of <see cref="ResourceViewTrackingWebServiceClient"/>.
    /// </summary>
    /// <param name="baseUri">The base URI of the web service.</param>
    /// <param name="settings">Settings that customize the behavior of the client.</param>
    public ResourceViewTrackingWebServiceClient(Uri baseUri, JsonWebServiceClientSettings settings)
      : base(baseUri, settings)
    {
    }

    /// <summary/>
    public sealed class SubmitResponse
    {
      /// <summary>
      /// Gets or sets a value indicating whether the service reported
      /// <see cref="System.Net.HttpStatusCode.NoContent"/>.
      /// </summary>
      public bool NoContent { get; set; }
    }

    /// <summary>
    /// Submits tracked records to the tracking service.
    /// </summary>
    /// <param name="trackedSources">The tracked records.</param>
    public SubmitResponse Submit(TrackedSourcesDto trackedSources)
    {
      // Posts the DTO as JSON to the "submit" path under the base URI. NoContent reports whether
      // the service answered 204.
      return CreateRequest<SubmitResponse>("submit")
        .WithPostMethod()
        .WithJsonContent(trackedSources)
        .GetResponse();
    }
  }
}
