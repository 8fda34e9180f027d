using Sytato.Utility;

namespace Sytato.DigitalLibrary.GuideTransactions
{
	/// <summary>Indicates the type of a Guide key (content).</summary>
	[ObjectiveCVisible]
	public enum GuideKeyKind
	{
		/// <summary>A Bible reference as the key.</summary>
		BibleReference,
		/// <summary>A Word Study as the key.</summary>
		Word
	}

	/// <summary>
	/// The kind of change reported for a guide template.
	/// </summary>
	public enum GuideTemplateChangedOperation
	{
		Created,
		Modified,
		Deleted
	}
}
