using System.Collections.Generic;

namespace Lorvinix.ResourceViewTracking.Client
{
  /// <summary>
  /// Stores <see cref="TrackedSegmentInfo"/> objects until they are ready to be submitted.
  /// </summary>
  /// <remarks>
  /// <para>
  /// All implementations must be thread-safe.
  /// </para>
  /// </remarks>
  public interface IResourceViewTrackerClientRepository
  {
    /// <summary>
    /// Adds the specified records to the repository.
    /// </summary>
    void AddRecordsToSubmit(IEnumerable<TrackedRecord> records);

    /// <summary>
    /// Gets records for submitting.
    /// </summary>
    /// <param name="maxRecordCount">The number of records to return. If there are more records than this
    /// available in the repository, the remainder will be available with separate
    /// <see cref="GetRecordsToSubmit"/> calls.</param>
    ITrackedRecordsToSubmit GetRecordsToSubmit(int maxRecordCount);
  }
}
