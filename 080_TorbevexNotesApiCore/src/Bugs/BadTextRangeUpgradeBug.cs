using System.Collections.Generic;

namespace Torbevex.NotesApi.Core.Bugs
{
	/// <summary>
	/// A fault of an old text range upgrade (2019-01-14): the anchors of notes in the resources it damaged are
	/// recomputed by an upgrade step of the client database.
	/// </summary>
	public static class BadTextRangeUpgradeBug
	{
		/// <summary>
		/// The resources whose text ranges the fault damaged. The list of affected resources is not in the tree, so it
		/// is empty and the step recomputes nothing.
		/// </summary>
		public static readonly IReadOnlyList<string> AffectedResourceIds20190114 = new string[0];
	}
}
