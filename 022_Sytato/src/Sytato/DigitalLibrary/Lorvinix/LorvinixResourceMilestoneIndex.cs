using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// A milestone index of a Lorvinix book: one of its text-segment (reference or headword) indexes.
	/// </summary>
	internal sealed class LorvinixResourceMilestoneIndex : TextSegmentResourceMilestoneIndex
	{
		readonly LorvinixResource m_resource;

		public LorvinixResourceMilestoneIndex( LorvinixResource resource, TextSegmentIndex index )
			: base( resource, index )
		{
			m_resource = resource;
		}

		protected override TextSegmentResourceMilestone CreateMilestone( Resource resource, TextSegmentIndex index, TextSegment segment )
		{
			return new LorvinixResourceMilestone( m_resource, index, segment );
		}
	}
}
