using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Places
{
	/// <summary>
	/// Holds the criteria for a place search. Null optional fields leave that criterion unset.
	/// </summary>
	public sealed class PlaceQuery
	{
		public string Text { get; set; }
		public LanguageName? Language { get; set; }
		public DataTypeReference Reference { get; set; }
		public int? MaxResults { get; set; }
		public bool WantMatchingText { get; set; }
		public bool WantOnlyIds { get; set; }
	}
}
