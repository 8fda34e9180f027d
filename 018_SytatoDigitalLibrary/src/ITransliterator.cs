using System.Collections.ObjectModel;
using Sytato.RichText;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// One way of transliterating a script (see <see cref="TransliterationManager"/>); its name is what
	/// the user's preference stores.
	/// </summary>
	public interface ITransliterator
	{
		string Name { get; }

		ReadOnlyCollection<RichTextElement> TransliterateToRichText(string input);
	}

	/// <summary>
	/// The user's own dictionary of words (the spelling checker's additions), per language.
	/// </summary>
	public interface IUserDictionaryManager
	{
		void AddWord(string word, Sytato.Utility.LanguageName language);

		ReadOnlyCollection<string> GetWords(Sytato.Utility.LanguageName language);

		void DeleteWord(string word, Sytato.Utility.LanguageName language);
	}
}
