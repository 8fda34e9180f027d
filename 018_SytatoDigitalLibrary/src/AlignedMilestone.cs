using Sytato.DataTypes;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A milestone of one resource aligned with the reference it was found for.
	/// </summary>
	public sealed class AlignedMilestone
	{
		public AlignedMilestone(ResourceMilestone milestone, DataTypeReference reference)
		{
			Milestone = milestone;
			Reference = reference;
		}

		public ResourceMilestone Milestone { get; }

		public DataTypeReference Reference { get; }
	}
}
