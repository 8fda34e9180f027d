/*
 * Matches clauses that lack a value for a field, mirroring ClauseSearchTermAny. Fields stored as
 * columns test for null on Clauses, and fields stored in other tables are found by set difference
 * or not exists. Like its sibling, this term holds no value or resource, and an unsupported field
 * kind fails only in ComposeSqlQuery.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
	public class ClauseSearchTermNone : ClauseSearchTerm
	{
		public override object Value { get { return null; } }

		public ClauseSearchTermNone(ClauseSearchFieldKind fieldKind) : base(fieldKind)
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
					// Subtracts the clauses that have an argument of this kind from the clauses
					// that have any argument. A clause with no arguments at all is therefore not
					// returned, unlike the Entity, VerbRoot and VerbSense cases, which start from
					// Clauses. For example, a clause with only a subject is returned for Object; a
					// clause with no arguments is not.
					return StringUtility.FormatInvariant(@"
					select distinct ClauseId from Arguments
					except
					select ClauseId from Arguments where ClauseArgumentKind = {0}
					", (int)ClauseSearchUtility.GetArgumentKindForFieldKind(Field));

				// For Entity, "none" means the clause has no argument rows at all.
				case ClauseSearchFieldKind.Entity:
					return @"
					select ClauseId from Clauses c
					where not exists
						(select null from Arguments a where a.ClauseId = c.ClauseId)
					";

				case ClauseSearchFieldKind.Polarity:
					return @"
					select ClauseId from Clauses where IsNegated is null
					";

				case ClauseSearchFieldKind.VerbLemma:
					return @"
					select ClauseId from Clauses where VerbLemmaId is null
					";

				case ClauseSearchFieldKind.Verb:
					return @"
					select ClauseId from Clauses where VerbGlossId is null
					";

				case ClauseSearchFieldKind.VerbMorph:
					return @"
					select ClauseId from Clauses where VerbMorphId is null
					";

				case ClauseSearchFieldKind.VerbSurface:
					return @"
					select ClauseId from Clauses where VerbWordNumberId is null
					";

				case ClauseSearchFieldKind.VerbLouwNida:
					return @"
					select ClauseId from Clauses where VerbLN is null
					";

				case ClauseSearchFieldKind.VerbRoot:
					// The not exists test picks the clauses that have no row in ClauseRoots.
					return @"
					select ClauseId from Clauses c
					where not exists
						(select null from ClauseRoots cr where cr.ClauseId = c.ClauseId)
					";

				case ClauseSearchFieldKind.VerbSense:
					return @"
					select ClauseId from Clauses c
					where not exists
						(select null from ClauseSenses cs where cs.ClauseId = c.ClauseId)
					";

				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}
	}
}
