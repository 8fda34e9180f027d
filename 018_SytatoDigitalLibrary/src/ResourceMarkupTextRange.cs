/*
 * Pairs a text range with the markup applied to it, plus StartsBefore and EndsAfter flags; all
 * four are set only by the constructors, and the shorter constructor leaves both flags false.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public sealed class ResourceMarkupTextRange
	{

		public ResourceMarkupTextRange(ResourceTextRange tr, ResourceMarkup rm)
		{
			TextRange = tr;
			Markup = rm;
		}

		public ResourceMarkupTextRange(ResourceTextRange tr, ResourceMarkup rm, bool startsBefore, bool endsAfter)
		{
			TextRange = tr;
			Markup = rm;
			StartsBefore = startsBefore;
			EndsAfter = endsAfter;
		}

		public ResourceTextRange TextRange { get; private set; }
		public ResourceMarkup Markup { get; private set; }
		public bool StartsBefore { get; private set; }
		public bool EndsAfter { get; private set; }
	}
}
