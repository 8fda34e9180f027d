using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	public class OrganizedContentsEntryBlock : OrganizedBlock
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public OrganizedContentsEntryBlock(Resource resource, IWorkState workState)
		{
			DoStartAddingUnits();

			// Only the root's descendants become units; the root entry itself is never added.
			AddChildUnits(resource.RootContentsEntry);

			// The pending last entry is flushed here; without this step the final entry would be
			// lost.
			DoFinishAddingUnits();
		}

		/// <summary>
		/// Get the list of Unit objects this block is broken up into.
		/// </summary>
		public override ReadOnlyCollection<Unit> Units { get { return m_listUnitsReadOnly; } }

		/// <summary>
		/// Create a list of session references for the given list of managed sections.
		/// </summary>
		/// <param name="sections">The necessary list of sections used to give bounds to
		/// each session.</param>
		/// <param name="workState">The context object used to indicate the status of and cancel this operation.</param>
		/// <returns>The list of unique references.</returns>
		protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, IWorkState workState)
		{
			// Each session becomes a single reference: one entry, or a range from the first to the
			// last entry in the section.
			List<ReadOnlyCollection<ResourceReference>> result = new List<ReadOnlyCollection<ResourceReference>>();

			// No units means no sessions, whatever sections are passed in.
			if (m_listUnits == null || m_listUnits.Count == 0)
				return result.AsReadOnly();

			for (int s = 0; !workState.Canceled && s < sections.Count; s++)
			{
				int startIndex = sections[s].FirstUnit.Index;
				int endIndex = ((s + 1 < sections.Count) ? sections[s + 1].FirstUnit.Index : m_listUnits.Count);

				List<ResourceContentsEntry> contentsEntries = new List<ResourceContentsEntry>();

				for (int i = startIndex; i < endIndex; i++)
				{
					contentsEntries.Add(m_listUnits[i].ContentsEntry);
				}

				ResourceReference reference = null;

				if (contentsEntries.Count == 1)
				{
					ResourceContentsEntry entry = contentsEntries.Single();
					reference = new ContentsEntryResourceReference(entry);
				}
				else if (contentsEntries.Count > 1)
				{
					ResourceContentsEntry firstEntry = contentsEntries.First();
					ResourceContentsEntry lastEntry = contentsEntries.Last();
					reference = new ContentsEntryResourceReferenceRange(firstEntry, lastEntry);
				}

				if (reference != null)
				{
					result.Add(ListUtility.CreateReadOnlyCollection(new[] { reference }));
				}
			}

			return result.AsReadOnly();
		}

		#region Private Functions

		/// <summary>
		/// Add all children to the list of units for this block.
		/// </summary>
		/// <param name="entryRoot">The root entry.</param>
		private void AddChildUnits(ResourceContentsEntry entryRoot)
		{
			if (entryRoot.HasChildren)
			{
				foreach (var entry in entryRoot.Children)
				{
					AddAsUnit(entry);
				}
			}
		}

		/// <summary>
		/// Add the given entry to the list of units.
		/// </summary>
		/// <param name="entry">The entry.</param>
		private void AddAsUnit(ResourceContentsEntry entry)
		{
			string entryString = entry.SaveToString();
			// An entry is added one step late, only once a different entry follows. Consecutive
			// entries with the same saved string therefore collapse into one unit, and the last of
			// them is kept.
			if ((entryString != m_strLast) && (m_entryLast != null))
			{
				DoAddUnit(m_entryLast);
			}

			m_strLast = entryString;
			m_entryLast = entry;

			// Depth-first walk, so a parent comes before its children in unit order.
			AddChildUnits(entry);
		}

		/// <summary>
		/// Start adding units.  Initializes everything.
		/// </summary>
		private void DoStartAddingUnits()
		{
			m_listUnits = new List<ContentsEntryUnit>();
			m_strLast = null;
			m_entryLast = null;
		}

		private void DoAddUnit(ResourceContentsEntry entry)
		{
			m_listUnits.Add(new ContentsEntryUnit(m_listUnits.Count, entry));
		}

		/// <summary>
		/// Finish adding units.  Does cleanup.
		/// </summary>
		private void DoFinishAddingUnits()
		{
			if (m_entryLast != null)
			{
				DoAddUnit(m_entryLast);
			}
			m_strLast = null;
			m_entryLast = null;
			m_listUnitsReadOnly = m_listUnits.Cast<Unit>().ToList().AsReadOnly();
		}

		#endregion Private Functions

		#region Member Variables

		ReadOnlyCollection<Unit> m_listUnitsReadOnly;
		List<ContentsEntryUnit> m_listUnits;
		string m_strLast;
		ResourceContentsEntry m_entryLast;

		#endregion Member Variables
	}
}
