using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// One search hit in a resource, with the range of the section around it that may be shown as context.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceHitSearchResult
	{
		public int Offset { get; set; }

		public int Length { get; set; }

		public int TermId { get; set; }

		public int MinimumContextOffset { get; set; }

		public int MaximumContextOffset { get; set; }
	}
}
