/*
 * A vertical separator between subject and predicate. For any point, it yields one content line at
 * that point's X, running from Y -25 to Y 10, so it reaches further on the negative side. The
 * point's Y and the right-to-left flag are not used.
 */
using System.Collections.Generic;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

/// <summary/>
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary/>
	internal sealed class SubjectPredicateSeparator : LineSeparator
	{
		private const double c_fSeparatorStart = -25d;
		private const double c_fSeparatorEnd = 10d;

		/// <summary/>
		public SubjectPredicateSeparator()
			: base(1)
		{
		}

		/// <summary/>
		public SubjectPredicateSeparator(SubjectPredicateSeparatorSnapshot snapshot)
			: base(snapshot)
		{
		}

		/// <summary/>
		public override IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft)
		{
			yield return new LinePart(PartPurpose.Content, new Point(pt.X, c_fSeparatorStart), new Point(pt.X, c_fSeparatorEnd));
		}

		/// <summary/>
		protected override LineSeparatorSnapshot CreateSnapshotCore()
		{
			return new SubjectPredicateSeparatorSnapshot();
		}
	}
}
