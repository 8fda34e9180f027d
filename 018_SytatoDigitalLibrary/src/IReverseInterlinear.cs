using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A reverse interlinear resource: it aligns a translation (the associated resource) with the
	/// original-language text (the source text resource).
	/// </summary>
	public interface IReverseInterlinear
	{
		string Version { get; }

		string GetAssociatedResourceId();

		string GetSourceTextResourceId();

		ReadOnlyCollection<DataTypeReference> GetReferenceSupersets();

		ReadOnlyCollection<LanguageName> OriginalLanguages { get; }
	}
}
