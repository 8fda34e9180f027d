/*
 * Checks OrganizedBlock.DivideIntoSessions through EvenBlock, a subclass whose units each start
 * one equal-priority section. The base class chooses the sections, hands them to
 * GenerateUniqueSessionReferenceRanges, and builds Sessions from the lists returned. EvenBlock
 * records those sections so the test can check where each session begins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Utility.ReadingPlan;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class ReadingPlanTests
	{
		[Fact]
		public void EvenUnitsAreDividedIntoOrderedSessionsCoveringTheBlock()
		{
			var block = new EvenBlock(100);
			// 100 units split into 10 sessions.
			block.DivideIntoSessions(10, WorkState.None);

			// The division chosen is handed to the block to turn into each session's references.
			Assert.Equal(10, block.Sessions.Count);
			Assert.All(block.Sessions, x => Assert.NotNull(x.ResourceReferences));
			// Divided holds the first section of each session, so these are the session start
			// units. They must begin at 0, rise, and not repeat.
			var starts = block.Divided.Select(x => x.FirstUnit.Index).ToList();
			Assert.Equal(10, starts.Count);
			Assert.Equal(0, starts[0]);
			Assert.Equal(starts.OrderBy(x => x), starts);
			Assert.Equal(starts.Count, starts.Distinct().Count());
		}

		[Fact]
		public void ZeroSessionsAreRefused()
		{
			// Asking for zero sessions throws before any division.
			Assert.Throws<ArgumentException>(() => new EvenBlock(5).DivideIntoSessions(0, WorkState.None));
		}

		// A block of units of equal weight, one section starting at each unit.
		private sealed class EvenBlock : OrganizedBlock
		{
			/// <summary>
			/// Every unit gets a section starting at it, so any unit can begin a session.
			/// </summary>
			public EvenBlock(int count)
			{
				var units = new List<Unit>();
				for (int n = 0; n < count; n++)
				{
					var unit = new Unit(n);
					unit.AddSection(new Section { FirstUnit = unit, Priority = 1 });
					units.Add(unit);
				}
				m_units = units.AsReadOnly();
			}

			public override ReadOnlyCollection<Unit> Units { get { return m_units; } }

			public IList<Section> Divided { get; private set; }

			protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, IWorkState workState)
			{
				// Returning one empty list per section keeps the count of Sessions equal to the
				// count of sections chosen.
				Divided = sections;
				return sections.Select(x => new ReadOnlyCollection<ResourceReference>(new ResourceReference[0])).ToList().AsReadOnly();
			}

			private readonly ReadOnlyCollection<Unit> m_units;
		}
	}
}
