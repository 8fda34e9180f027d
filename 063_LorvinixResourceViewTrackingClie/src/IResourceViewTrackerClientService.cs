using System.Collections.Generic;

namespace Lorvinix.ResourceViewTracking.Client
{
  /// <summary>
  /// A service for submitting tracking records.
  /// </summary>
  public interface IResourceViewTrackerClientService
  {
    /// <summary>
    /// Submits tracked records to be saved.
    /// </summary>
    /// <param name="records">The records to save.</param>
    void SubmitRecords(IEnumerable<TrackedRecord> records);
  }
}
