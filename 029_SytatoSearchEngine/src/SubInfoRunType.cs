namespace Sytato.SearchEngine
{
	/// <summary>
	/// Whether a run of postings carries sub-info (field and markup data) after each position.
	/// </summary>
	internal enum SubInfoRunType
	{
		NoSubInfo,
		HasSubInfo,
	}
}
