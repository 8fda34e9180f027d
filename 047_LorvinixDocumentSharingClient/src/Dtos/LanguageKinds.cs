namespace Lorvinix.DocumentSharing.Client.Dtos
{
	/// <summary>
	/// The culture names of the languages that shared documents support; every public field counts as one.
	/// </summary>
	public static class LanguageKinds
	{
		public const string English = "en-US";
		public const string German = "de-DE";
		public const string Spanish = "es-ES";
		public const string French = "fr-FR";
		public const string Portuguese = "pt-BR";
		public const string ChineseSimplified = "zh-CN";
	}
}
