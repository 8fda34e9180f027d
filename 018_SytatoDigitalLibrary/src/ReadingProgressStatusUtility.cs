/*
 * Maps reading progress statuses to localized display text and back, matching text
 * case-insensitively under the current culture.
 */
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public static class ReadingProgressStatusUtility
	{
		public static string GetDisplayText(this ReadingProgressStatus status)
		{
			return ResourceManagerUtility.GetEnumValueDisplayText(OurResources.ResourceManager, status);
		}

		public static ReadingProgressStatus? GetStatusForDisplayText(string text)
		{
			var values = EnumUtility.GetValues<ReadingProgressStatus>().Cast<ReadingProgressStatus?>();
			// The nullable cast makes FirstOrDefault return null, not the enum default, when no
			// status's display text matches.
			return values.FirstOrDefault(status => Culture.Current.StringComparerIgnoreCase.Equals(status.Value.GetDisplayText(), text));
		}
	}
}
