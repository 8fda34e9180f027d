using System.Linq;
using Sytato.DataTypes;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Helpers for reading resource text aloud.
	/// </summary>
	public static class AudioUtility
	{
		/// <summary>
		/// The trait of a media resource whose items play one after another.
		/// </summary>
		public const string ContinuousPlaybackTrait = "continuous-playback";

		/// <summary>
		/// Whether the resource's items play on one after another: the catalog lists the resource with the
		/// continuous-playback trait (no catalog, or no record: false).
		/// </summary>
		public static bool AllowContinuousPlayback(LibraryCatalog catalog, string strResourceId)
		{
			if (catalog == null || strResourceId == null)
				return false;
			ResourceInfo? info = catalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.Traits));
			return info.HasValue && info.Value.Traits != null && info.Value.Traits.Contains(ContinuousPlaybackTrait, System.StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The text to read aloud: the range of focus when the display has a valid one, otherwise from the current
		/// position to the end of the current display article (or just the position if there is no article).
		/// </summary>
		public static ResourceTextRange GetActiveReadingRange(StandardResourceDisplay display)
		{
			if (display.HasRangeOfFocus && display.IsRangeOfFocusValid && display.RangeOfFocusStart != null && display.RangeOfFocusEnd != null)
				return display.RangeOfFocusStart.TextRange.Start.Union(display.RangeOfFocusEnd.TextRange.End);

			ResourceTextRange start = display.CurrentPosition.TextRange.Start;
			ResourceDisplayArticle article = display.CurrentDisplayArticle;
			ResourceTextRange articleRange = article == null ? null : article.TextRange;
			return articleRange == null || articleRange.End.CompareTo(start) < 0 ? start : start.Union(articleRange.End);
		}

		/// <summary>
		/// The references of the resource's first reference index that the text range touches, rendered for the
		/// current culture; "" if it touches none.
		/// </summary>
		public static string GetRenderedNameOfTextRange(ResourceTextRange textRange)
		{
			if (textRange == null)
				return "";
			ResourceMilestoneIndex index = textRange.Resource.MilestoneIndexes.FirstOrDefault(x => x.Kind == ResourceMilestoneIndexKind.Reference);
			ResourceMilestoneRange milestones = index == null ? null : index.GetMilestonesInTextRange(textRange);
			if (milestones == null || milestones.References.Count == 0)
				return "";
			return milestones.References[0].DataType.GetFormatInfo(Culture.Current).RenderReferences(milestones.References, DataTypeRenderStyle.Long).ToString();
		}
	}
}
