using System.Collections.Generic;

namespace Lorvinix.ResourceViewTracking.Client
{
  /// <summary>
  /// A set of tracked records, returned by a call to <see cref="IResourceViewTrackerClientRepository.GetRecordsToSubmit"/>.
  /// </summary>
  public interface ITrackedRecordsToSubmit
  {
    /// <summary>
    /// The collection of records to submit to the tracking service.
    /// </summary>
    ICollection<TrackedRecord> Records { get; }

    /// <summary>
    /// Gets a value indicating whether the collection of <see cref="Records"/> is partial.
    /// </summary>
    bool IsPartial { get; }

    /// <summary>
    /// Notifies the repository that these records have been successfully submitted
    /// and the repository should no longer consider them tracked.
    /// </summary>
    void Submitted();
  }
}
