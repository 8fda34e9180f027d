namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// A unit that reads one contents entry of a resource.
	/// </summary>
	public class ContentsEntryUnit : Unit
	{
		/// <summary>
		/// Constructs a ContentsEntryUnit.
		/// </summary>
		/// <param name="nIndex">The index of the unit.</param>
		/// <param name="contentsEntry">The contents entry.</param>
		public ContentsEntryUnit(int nIndex, ResourceContentsEntry contentsEntry) : base(nIndex)
		{
			m_contentsEntry = contentsEntry;
		}

		/// <summary>
		/// The contents entry contained within this unit.
		/// </summary>
		public ResourceContentsEntry ContentsEntry
		{
			get
			{
				return m_contentsEntry;
			}
		}

		private readonly ResourceContentsEntry m_contentsEntry;
	}
}
