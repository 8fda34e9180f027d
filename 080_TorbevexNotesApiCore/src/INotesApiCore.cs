using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The anchor and resource upkeep that a notes API offers beside <see cref="v1.INotesApi"/>.
	/// </summary>
	public interface INotesApiCore
	{
		/// <summary>
		/// Records the current version of every resource that notes are anchored in; returns how many changed.
		/// </summary>
		Task<int> UpdateCurrentResourcesAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Marks the notes (all if null) whose anchors need updating; returns how many.
		/// </summary>
		Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken);

		/// <summary>
		/// Updates the anchors of notes that need it; returns how many were updated.
		/// </summary>
		Task<int> UpdateAnchorsAsync(UpdateAnchorsSettings settings, CancellationToken cancellationToken);
	}
}
