namespace Lorvinix.DocumentSharing.Client.Dtos
{
	/// <summary>
	/// The languages a document's "Language" metadata item can name, as culture names (the full names callers compare).
	/// </summary>
	public static class LanguageKinds
	{
		public const string English = "en-US";
		public const string Spanish = "es-ES";
		public const string German = "de-DE";
		public const string French = "fr-FR";
		public const string Portuguese = "pt-BR";
		public const string Italian = "it-IT";
		public const string Polish = "pl-PL";
		public const string Dutch = "nl-NL";
		public const string Korean = "ko-KR";
		public const string ChineseSimplified = "zh-CN";
		public const string ChineseTraditional = "zh-TW";
	}
}
