/*
 * Matches clauses that have some value for a field, whatever that value is. Each field maps to a
 * query for rows that exist or columns that are not null. The term holds no value and no resource,
 * so construction accepts any field kind; an unknown kind fails only when ComposeSqlQuery runs.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
	public class ClauseSearchTermAny : ClauseSearchTerm
	{
		public override object Value { get { return null; } }

		public ClauseSearchTermAny(ClauseSearchFieldKind fieldKind) : base(fieldKind)
		{ }

		internal override string ComposeSqlQuery()
		{
			switch (Field)
			{
				case ClauseSearchFieldKind.Adverbial:
				case ClauseSearchFieldKind.AdverbialSurface:
				case ClauseSearchFieldKind.AdverbialLemma:
				case ClauseSearchFieldKind.IndirectObject:
				case ClauseSearchFieldKind.IndirectObjectSurface:
				case ClauseSearchFieldKind.IndirectObjectLemma:
				case ClauseSearchFieldKind.Object:
				case ClauseSearchFieldKind.ObjectSurface:
				case ClauseSearchFieldKind.ObjectLemma:
				case ClauseSearchFieldKind.Subject:
				case ClauseSearchFieldKind.SubjectSurface:
				case ClauseSearchFieldKind.SubjectLemma:
				case ClauseSearchFieldKind.Participant:
				case ClauseSearchFieldKind.ParticipantLemma:
				case ClauseSearchFieldKind.Location:
				case ClauseSearchFieldKind.LocationLemma:
				case ClauseSearchFieldKind.Related:
				case ClauseSearchFieldKind.RelatedLemma:
					// The plain, surface and lemma forms of an argument field all map to the same
					// ClauseArgumentKind, so all of them reduce to one test: the clause has an
					// argument of that kind.
					return StringUtility.FormatInvariant(@"
				select distinct ClauseId from Arguments where ClauseArgumentKind = {0}
			", (int)ClauseSearchUtility.GetArgumentKindForFieldKind(Field));

				// Entity has no argument kind, so any clause with at least one argument qualifies.
				case ClauseSearchFieldKind.Entity:
					return @"
					select distinct ClauseId from Arguments
					";

				case ClauseSearchFieldKind.Polarity:
					return @"
					select ClauseId from Clauses where IsNegated is not null
					";

				case ClauseSearchFieldKind.VerbLemma:
					return @"
					select ClauseId from Clauses where VerbLemmaId is not null
					";

				case ClauseSearchFieldKind.Verb:
					return @"
					select ClauseId from Clauses where VerbGlossId is not null
					";

				case ClauseSearchFieldKind.VerbMorph:
					return @"
					select ClauseId from Clauses where VerbMorphId is not null
					";

				case ClauseSearchFieldKind.VerbSurface:
					return @"
					select ClauseId from Clauses where VerbWordNumberId is not null
					";

				case ClauseSearchFieldKind.VerbLouwNida:
					return @"
					select ClauseId from Clauses where VerbLN is not null
					";

				// Roots and senses live in link tables, so having one means at least one link row
				// exists.
				case ClauseSearchFieldKind.VerbRoot:
					return @"
					select distinct ClauseId from ClauseRoots
					";

				case ClauseSearchFieldKind.VerbSense:
					return @"
					select distinct ClauseId from ClauseSenses
					";

				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}
	}
}
