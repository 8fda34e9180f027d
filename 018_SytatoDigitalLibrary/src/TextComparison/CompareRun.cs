using Sytato.Utility;

namespace Sytato.DigitalLibrary.TextComparison
{
	/// <summary>
	/// Represents a piece of a <see cref="CompareBlock"/>.
	/// </summary>
	public sealed class CompareRun
	{
		/// <summary>
		/// Creates a new <see cref="CompareRun"/> instance.
		/// </summary>
		/// <param name="type">The type of this instance.</param>
		/// <param name="text">The text of this instance.</param>
		/// <param name="language">The language of this instance.</param>
		public CompareRun(CompareRunType type, string text, LanguageName language)
		{
			// Nothing is validated here; text and language are kept as given, including null.
			Type = type;
			Text = text;
			Language = language;
		}

		/// <summary>
		/// Gets the type of this instance.
		/// </summary>
		public CompareRunType Type { get; }

		/// <summary>
		/// Gets the text of this instance.
		/// </summary>
		public string Text { get; }

		/// <summary>
		/// Gets the language of this instance.
		/// </summary>
		public LanguageName Language { get; }
	}
}
