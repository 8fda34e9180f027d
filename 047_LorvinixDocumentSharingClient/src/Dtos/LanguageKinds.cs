namespace Lorvinix.DocumentSharing.Client.Dtos
{
	/// <summary>
	/// The languages a document's "Language" metadata item can name.
	/// </summary>
	public static class LanguageKinds
	{
		public const string English = "en";
		public const string Spanish = "es";
		public const string German = "de";
		public const string French = "fr";
		public const string Portuguese = "pt";
		public const string Italian = "it";
		public const string Polish = "pl";
		public const string Dutch = "nl";
		public const string Korean = "ko";
		public const string ChineseSimplified = "zh-Hans";
		public const string ChineseTraditional = "zh-Hant";
	}
}
