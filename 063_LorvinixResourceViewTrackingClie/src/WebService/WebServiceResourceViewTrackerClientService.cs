/*
 * Turns a flat sequence of tracked records into the nested source, resource and segment shape of
 * the web service contract, then posts it in one Submit call. Grouping uses dictionaries keyed on
 * TrackedSourceInfo and TrackedResourceInfo, so it depends on how those types define equality.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Lorvinix.ResourceViewTracking.Contracts;

namespace Lorvinix.ResourceViewTracking.Client.WebService
{
  /// <summary>
  /// An implementation of <see cref="IResourceViewTrackerClientService"/> based on the resource view
  /// tracking web service.
  /// </summary>
  public sealed class WebServiceResourceViewTrackerClientService : IResourceViewTrackerClientService
  {
    /// <summary>
    /// Initializes a new instance of <see cref="WebServiceResourceViewTrackerClientService"/>.
    /// </summary>
    /// <param name="client">The resource view tracking web service client.</param>
    public WebServiceResourceViewTrackerClientService(ResourceViewTrackingWebServiceClient client)
    {
      m_client = client;
    }

    /// <inherit/>
    public void SubmitRecords(IEnumerable<TrackedRecord> records)
    {
      // The outer key is the source and the inner key is the resource. Each inner list keeps its
      // segments in the order the records arrive. Example: two records for resource A and one for
      // resource B, all from one source, give one source entry with two resources, and A holds two
      // segments.
      var sources = new Dictionary<TrackedSourceInfo, Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>>();
      // The factory lambdas supply an empty dictionary or list for a key that is not yet present.
      foreach (var record in records)
        sources.GetOrAddValue(record.Source, () => new Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>()).GetOrAddValue(record.Resource, () => new List<TrackedSegmentInfo>()).Add(record.Segment);
      // The whole batch goes in a single request, and the returned SubmitResponse is discarded.
      m_client.Submit(new TrackedSourcesDto
      {
        Sources = sources.Select(source => new TrackedSourceDto
          {
            UserId = source.Key.UserId,
            DevApp = source.Key.DeviceAppId,
            UserAgent = source.Key.UserAgent,
            Resources = source.Value.Select(resource => new TrackedResourceDto
            {
              Id = resource.Key.Id,
              Version = resource.Key.Version,
              Segments = resource.Value.Select(segment => new TrackedSegmentDto
              {
                Offset = segment.Offset,
                Length = segment.Length,
                DateTimeOffset = segment.DateTimeOffset
              }).ToReadOnlyCollection()
            }).ToReadOnlyCollection()
          }).ToReadOnlyCollection()
      });
    }

    readonly ResourceViewTrackingWebServiceClient m_client;
  }
}
