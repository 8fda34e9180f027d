/*
 * Pairs a rectangular area with a list of rich text elements; both values are set only by the
 * constructor.
 */
using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.RichText
{
	public sealed class ResourceMediaHotspot
	{
		public ResourceMediaHotspot(MathRect rectArea, ReadOnlyCollection<RichTextElement> richText)
		{
			Area = rectArea;
			// Stored by reference without a null check, so a null argument stays null.
			RichText = richText;
		}

		public MathRect Area { get; private set; }
		public ReadOnlyCollection<RichTextElement> RichText { get; private set; }
	}
}
