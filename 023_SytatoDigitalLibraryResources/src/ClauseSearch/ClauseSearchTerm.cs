/*
 * Represents one leaf of a clause query: a search field paired with a typed value, which is
 * checked at construction and turned into a SQL select of ClauseId values. The constructor first
 * checks that the owning resource supports the field, then requires the exact runtime type that
 * field group expects, so ComposeSqlQuery can cast Value without further checks. Argument fields
 * are searched through Arguments filtered by ClauseArgumentKind, verb fields read columns of
 * Clauses, and root and sense fields use their own link tables. Binary references go in as hex
 * blob literals, and strings go in with their quotes escaped.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
	public class ClauseSearchTerm : ClauseSearchQueryNode
	{
		public ClauseSearchFieldKind Field { get; private set; }
		/// <summary>
		/// Only the wildcard morph case reads this field, because it needs the resource's full
		/// morph list. The protected constructor leaves it null.
		/// </summary>
		private readonly ClauseSearchResource m_resource;

		[CanBeNull]
		public virtual object Value { get; private set; }

		public ClauseSearchTerm(ClauseSearchResource resource, ClauseSearchFieldKind fieldKind, [NotNull]object value)
		{
			if (resource == null)
				throw new ArgumentException("resource");
			m_resource = resource;

			// Rejects a field the resource does not support before the value's type is examined,
			// so even a correctly typed value fails here.
			if (!resource.SupportedSearchFields[fieldKind])
				throw new ArgumentException(StringUtility.FormatInvariant("{0} is not a supported search field for this resource.", fieldKind));

			if (value == null)
				throw new ArgumentNullException("value");

			// Groups fields by the value type they accept. Argument entity fields take
			// BibleKnowledgebaseReference, lemma fields take LemmaReference, surface fields and
			// Verb take string, and each remaining verb field takes its own type. Any other field
			// kind throws.
			switch (fieldKind)
			{
				case ClauseSearchFieldKind.Adverbial:
				case ClauseSearchFieldKind.IndirectObject:
				case ClauseSearchFieldKind.Object:
				case ClauseSearchFieldKind.Subject:
				case ClauseSearchFieldKind.Participant:
				case ClauseSearchFieldKind.Location:
				case ClauseSearchFieldKind.Related:
				case ClauseSearchFieldKind.Entity:
					ValidateTermField(value, fieldKind, typeof(BibleKnowledgebaseReference));
					break;

				case ClauseSearchFieldKind.AdverbialLemma:
				case ClauseSearchFieldKind.IndirectObjectLemma:
				case ClauseSearchFieldKind.ObjectLemma:
				case ClauseSearchFieldKind.SubjectLemma:
				case ClauseSearchFieldKind.ParticipantLemma:
				case ClauseSearchFieldKind.LocationLemma:
				case ClauseSearchFieldKind.RelatedLemma:
				case ClauseSearchFieldKind.VerbLemma:
					ValidateTermField(value, fieldKind, typeof(LemmaReference));
					break;

				case ClauseSearchFieldKind.AdverbialSurface:
				case ClauseSearchFieldKind.IndirectObjectSurface:
				case ClauseSearchFieldKind.ObjectSurface:
				case ClauseSearchFieldKind.SubjectSurface:
				case ClauseSearchFieldKind.Verb:
				case ClauseSearchFieldKind.VerbSurface:
					ValidateTermField(value, fieldKind, typeof(string));
					break;

				case ClauseSearchFieldKind.Polarity:
					ValidateTermField(value, fieldKind, typeof(ClausePolarity));
					break;

				case ClauseSearchFieldKind.VerbMorph:
					ValidateTermField(value, fieldKind, typeof(MorphReference));
					break;

				case ClauseSearchFieldKind.VerbLouwNida:
					ValidateTermField(value, fieldKind, typeof(NumericHierarchyReferencePoint));
					break;

				case ClauseSearchFieldKind.VerbRoot:
					ValidateTermField(value, fieldKind, typeof(RootReference));
					break;

				case ClauseSearchFieldKind.VerbSense:
					ValidateTermField(value, fieldKind, typeof(WordSenseReference));
					break;

				default:
					throw new ArgumentOutOfRangeException("fieldKind");
			}

			Field = fieldKind;
			Value = value;
		}

		internal override string ComposeSqlQuery()
		{
			// Terms built through the protected constructor have no value, so this method cannot
			// be used for them; subclasses supply their own query instead.
			if (Value == null)
				throw new InvalidOperationException("ComposeSqlQuery cannot be called on value-less terms");

			switch (Field)
			{
				case ClauseSearchFieldKind.Adverbial:
				case ClauseSearchFieldKind.IndirectObject:
				case ClauseSearchFieldKind.Object:
				case ClauseSearchFieldKind.Subject:
				case ClauseSearchFieldKind.Participant:
				case ClauseSearchFieldKind.Location:
				case ClauseSearchFieldKind.Related:
					// Joins each argument to its knowledgebase entities. It keeps clauses that
					// have an argument of the mapped kind whose entity reference equals the
					// value's saved bytes, written as a hex blob literal x'...'. The distinct
					// keyword collapses a clause that matches through several arguments or
					// entities.
					return StringUtility.FormatInvariant(@"
				select distinct ClauseId from Arguments a
					inner join ArgumentBKEntities abk on abk.ArgumentId = a.ArgumentId
					inner join BKEntities bk on bk.EntityId = abk.EntityId
				where a.ClauseArgumentKind = {0} and bk.Reference = x'{1}'
			",
						(int)ClauseSearchUtility.GetArgumentKindForFieldKind(Field),
						ByteUtility.ToString(((BibleKnowledgebaseReference)Value).SaveToBytes()));

				case ClauseSearchFieldKind.AdverbialSurface:
				case ClauseSearchFieldKind.IndirectObjectSurface:
				case ClauseSearchFieldKind.ObjectSurface:
				case ClauseSearchFieldKind.SubjectSurface:
					// Follows the chain argument, word number, surface text, word, and compares
					// the word text exactly. EscapeSql doubles single quotes so the value stays
					// inside its literal; for example, don't becomes don''t.
					return StringUtility.FormatInvariant(@"
				select distinct ClauseId from Arguments a
					inner join ArgumentWordNumbers awn on awn.ArgumentId = a.ArgumentId
					inner join WordNumbers wn on wn.WordNumberId = awn.WordNumberId
					inner join SurfaceText st on st.SurfaceTextId = wn.SurfaceTextId
					inner join Words w on w.WordId = st.WordId
				where a.ClauseArgumentKind = {0} and w.Text = '{1}'
			",
						(int)ClauseSearchUtility.GetArgumentKindForFieldKind(Field),
						ClauseSearchUtility.EscapeSql((string)Value));

				case ClauseSearchFieldKind.AdverbialLemma:
				case ClauseSearchFieldKind.IndirectObjectLemma:
				case ClauseSearchFieldKind.ObjectLemma:
				case ClauseSearchFieldKind.SubjectLemma:
				case ClauseSearchFieldKind.ParticipantLemma:
				case ClauseSearchFieldKind.LocationLemma:
				case ClauseSearchFieldKind.RelatedLemma:
					// Same shape as the entity case, but the join goes through ArgumentLemmas and
					// Lemmas to compare the lemma reference bytes.
					return StringUtility.FormatInvariant(@"
				select distinct ClauseId from Arguments a
					inner join ArgumentLemmas al on al.ArgumentId = a.ArgumentId
					inner join Lemmas l on l.LemmaId = al.LemmaId
				where a.ClauseArgumentKind = {0} and l.Reference = x'{1}'
			",
						(int)ClauseSearchUtility.GetArgumentKindForFieldKind(Field),
						ByteUtility.ToString(((LemmaReference)Value).SaveToBytes()));

				// Entity ignores the argument kind and matches the entity in an argument of any
				// kind. GetArgumentKindForFieldKind would throw for this field, so it is not
				// called here.
				case ClauseSearchFieldKind.Entity:
					return StringUtility.FormatInvariant(@"
					select distinct ClauseId from Arguments a
						inner join ArgumentBKEntities abk on abk.ArgumentId = a.ArgumentId
						inner join BKEntities bk on bk.EntityId = abk.EntityId
					where bk.Reference = x'{0}'
					"
						,
						ByteUtility.ToString(((BibleKnowledgebaseReference)Value).SaveToBytes()));

				// Value holds the ClausePolarity that passed validation. It is cast to int and
				// compared with the IsNegated column.
				case ClauseSearchFieldKind.Polarity:
					return StringUtility.FormatInvariant(@"
					select ClauseId from Clauses where IsNegated = {0}
					",
						(int)Value);

				// Verb fields are stored as columns of Clauses itself, so these queries join from
				// Clauses directly and use no distinct, unlike the argument and link-table cases.
				case ClauseSearchFieldKind.VerbLemma:
					return StringUtility.FormatInvariant(@"
					select ClauseId from Clauses c
						inner join Lemmas l on l.LemmaId = c.VerbLemmaId
					where l.Reference = x'{0}'
					",
					ByteUtility.ToString(((LemmaReference)Value).SaveToBytes()));

				case ClauseSearchFieldKind.Verb:
					return StringUtility.FormatInvariant(@"
					select ClauseId from Clauses c
						inner join Glosses g on g.GlossId = c.VerbGlossId
					where g.Text = '{0}'
					", ClauseSearchUtility.EscapeSql((string)Value));

				case ClauseSearchFieldKind.VerbMorph:
					var morphReference = (MorphReference)Value;
					// A wildcard pattern is not stored as one string, so it is expanded against
					// the resource's AllMorphs list. Each morph of the same data type that the
					// pattern intersects is saved to its string form, escaped, quoted and
					// comma-joined into an in list. For example, two matches A and B give in
					// ('A','B').
					if (morphReference.HasWildcard)
					{
						var allMorphs = m_resource.AllMorphs.Value;
						var joinText = StringUtility.Join(
							from x in allMorphs where x.DataType == morphReference.DataType
							where morphReference.Intersects(x) select StringUtility.FormatInvariant("'{0}'", ClauseSearchUtility.EscapeSql(x.SaveToString())), ",");
						// When no morph matches, the list becomes in (null). That keeps the
						// statement well formed but matches no row, because a comparison with null
						// is never true.
						return StringUtility.FormatInvariant(@"
						select ClauseId from Clauses c
							inner join VerbMorphReferences vmr on vmr.MorphId = c.VerbMorphId
						where vmr.Reference in ({0})
						", string.IsNullOrEmpty(joinText) ? "null" : joinText);
					}
					else
					{
						// A morph without a wildcard is compared by its saved string form alone.
						return StringUtility.FormatInvariant(@"
						select ClauseId from Clauses c
							inner join VerbMorphReferences vmr on vmr.MorphId = c.VerbMorphId
						where vmr.Reference = '{0}'
						", ClauseSearchUtility.EscapeSql(morphReference.SaveToString()));
					}

				case ClauseSearchFieldKind.VerbSurface:
					return StringUtility.FormatInvariant(@"
					select ClauseId from Clauses c
						inner join WordNumbers wn on wn.WordNumberId = c.VerbWordNumberId
						inner join SurfaceText st on st.SurfaceTextId = wn.SurfaceTextId
						inner join Words w on w.WordId = st.WordId
					where w.Text = '{0}'
					",
						ClauseSearchUtility.EscapeSql((string)Value));

				case ClauseSearchFieldKind.VerbLouwNida:
					return StringUtility.FormatInvariant(@"
					select ClauseId from Clauses where VerbLN = x'{0}'
					",
						ByteUtility.ToString(((NumericHierarchyReference)Value).SaveToBytes()));

				case ClauseSearchFieldKind.VerbRoot:
					// Roots and senses are reached through link tables, so a clause can come back
					// once per matching link; distinct removes the repeats.
					return StringUtility.FormatInvariant(@"
					select distinct ClauseId from ClauseRoots cr
						inner join Roots r on r.RootId = cr.RootId
					where r.Reference = x'{0}'
					",
					ByteUtility.ToString(((RootReference)Value).SaveToBytes()));

				case ClauseSearchFieldKind.VerbSense:
					return StringUtility.FormatInvariant(@"
						select distinct ClauseId from ClauseSenses cs
							inner join Senses s on s.SenseId = cs.SenseId
						where s.Reference = x'{0}'
						",
						ByteUtility.ToString(((WordSenseReference)Value).SaveToBytes()));

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Used by subclasses for value-less terms. It skips the resource check and the type
		/// checks, leaving m_resource and Value null.
		/// </summary>
		protected ClauseSearchTerm(ClauseSearchFieldKind fieldKind)
		{
			Field = fieldKind;
		}

		/// <summary>
		/// Compares types exactly through GetType, so an instance of a type derived from the
		/// expected type is rejected too.
		/// </summary>
		private static void ValidateTermField(object value, ClauseSearchFieldKind fieldKind, Type expectedType)
		{
			var valueType = value.GetType();
			if (valueType != expectedType)
				throw new ArgumentException(
                    StringUtility.FormatInvariant("{0} value is type {1}, must be of type {2}", fieldKind, valueType.Name, expectedType.Name),
					"fieldKind");
		}
	}
}
