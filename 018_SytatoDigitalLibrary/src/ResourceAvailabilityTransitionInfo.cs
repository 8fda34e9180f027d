/*
 * Immutable pairing of a resource id with its availability transition state.
 */
namespace Sytato.DigitalLibrary
{
	public sealed class ResourceAvailabilityTransitionInfo
	{
		public ResourceAvailabilityTransitionInfo(string resourceId, ResourceAvailabilityTransitionState state)
		{
			ResourceId = resourceId;
			State = state;
		}

		public string ResourceId { get; }
		public ResourceAvailabilityTransitionState State { get; }
	}
}
