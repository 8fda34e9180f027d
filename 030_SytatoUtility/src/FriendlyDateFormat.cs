namespace Sytato.Utility
{
	/// <summary>
	/// The composite formats ({0} is the date) that <see cref="DateTimeUtility.RenderFriendlyText"/> picks from.
	/// </summary>
	public sealed class FriendlyDateFormat
	{
		public FriendlyDateFormat(string today, string future, string yesterday, string thisWeek, string thisYear, string older)
		{
			Today = today;
			Future = future;
			Yesterday = yesterday;
			ThisWeek = thisWeek;
			ThisYear = thisYear;
			Older = older;
		}

		public string Today { get; }
		public string Future { get; }
		public string Yesterday { get; }
		public string ThisWeek { get; }
		public string ThisYear { get; }
		public string Older { get; }
	}
}
