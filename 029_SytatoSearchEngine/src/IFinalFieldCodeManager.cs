namespace Sytato.SearchEngine
{
	/// <summary>
	/// Maps the field codes handed out while indexing to the final codes written to the postings.
	/// </summary>
	internal interface IFinalFieldCodeManager
	{
		int GetFinalFieldCode(int nField);
	}
}
