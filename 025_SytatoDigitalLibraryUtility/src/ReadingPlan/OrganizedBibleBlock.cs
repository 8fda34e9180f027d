using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Resources.PericopeSets;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// Splits a Bible resource into one unit per verse and groups the units into book, chapter and
	/// pericope sections, each list kept in unit order.
	/// </summary>
	public class OrganizedBibleBlock : OrganizedBlock
	{
		#region Private constants
		/// <summary>
		/// Priorities rank the section kinds against each other, with a larger number meaning a
		/// stronger break.
		/// </summary>
		private const int c_nBookPriority = 3;			// highest priority
		private const int c_nPericopePriority = 2;		// medium priority
		private const int c_nChapterPriority = 1;		// lowest priority
		#endregion // Private constants

		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resource">The resource that this object block is to contain verse references for.</param>
		/// <param name="listReferences">The references the block should contain. References should all
		/// be represented in the same data type as the resource specified in <paramref name="resource"/>.</param>
		/// <param name="pericopeSet">The <see cref="PericopeSet"/> to use as a basis for determining units for <i>PericopeUnits</i>.
		/// May be <see langword="null"/>, in which case there will be no <i>PericopeUnits</i>.</param>		
		/// <param name="versifiedResourceManager">The resource's <see cref="ResourceManager"/>.</param>
		public OrganizedBibleBlock(Resource resource, IEnumerable<DataTypeReference> listReferences, PericopeSet pericopeSet,
			VersifiedResourceManager versifiedResourceManager, IWorkState workState) : this()
		{
			if (resource == null)
				throw new ArgumentNullException("resource");
			if (listReferences == null)
				throw new ArgumentNullException("listReferences");

			m_resource = resource;

			// The first milestone index with a Bible data type that is versified for this resource
			// decides the data type used for every unit.
			var milestoneIndex = IndexForResource(resource, versifiedResourceManager);
			if (milestoneIndex == null)
			{
				throw new ArgumentException("ResourceId=" + resource.ResourceId + " has no milestone indexes that have BibleDataTypes");
			}

			m_dataType = milestoneIndex.DataType;

			foreach (var reference in listReferences)
			{
				// filter out the Psalms verses numbered "001" because we will already account for
				// them as part of the chapter header in the Psalms
				var listPericopes = (pericopeSet != null) ? pericopeSet.FindPericopes(new PericopeQuery { Reference = reference }) : null;
				// Pericope starts become a set of first verses, so a unit starts a pericope only
				// when its verse reference equals one of them.
				var c = (listPericopes != null) ? listPericopes.Select(pericope => ((BibleReference) pericope.Reference).FirstVerse).Cast<BibleReference>().Where(r => !IsPsalmBeginning(r)) : Enumerable.Empty<BibleReference>();

				if (pericopeSet != null && pericopeSet.DataType != m_dataType)
				{
					// Pericope starts are mapped into the resource's data type; any start that
					// does not convert is dropped rather than matched against the wrong scheme.
					c = ConvertPericopeSetRangeStarts(c, m_dataType);
				}

				var setPericopeReferences = c.ToSet();

				// On cancel the lists are nulled and the constructor returns early, leaving Units
				// null.
				if (workState.Canceled)
				{
					Nullify();
					return;
				}

				foreach (var query in milestoneIndex.FindMilestones(new ResourceMilestoneQuery(reference)))
				{
					foreach (var milestone in query.Range)
					{
						foreach (DataTypeReference part in milestone.References)
						{
							AddAsUnit((BibleReference)part, setPericopeReferences);
						}
					}

					if (workState.Canceled)
					{
						Nullify();
						return;
					}
				}
			}

			// Next links are set before units get their back pointers; both steps depend on each
			// list already being in unit order.
			LinkUpSections(m_listPericopes);
			LinkUpSections(m_listChapters);
			LinkUpSections(m_listBooks);

			if (workState.Canceled)
			{
				Nullify();
				return;
			}

			// add the sections to the units -- sections are already in order
			AddSectionsToUnits(m_listPericopes);
			AddSectionsToUnits(m_listChapters);
			AddSectionsToUnits(m_listBooks);

			// Snapshot taken only after all sections are attached, so callers see finished units.
			m_listUnitsReadOnly = m_listUnits.Cast<Unit>().ToList().AsReadOnly();
		}
		#endregion // constructor

		#region IndexForResource
		/// <summary>
		/// Get the <see cref="ResourceMilestoneIndex"/> corresponding to the specified <see cref="Resource"/>,
		/// if any.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="versifiedResourceManager">The resource manager.</param>
		/// <returns>The index, or <see langword="null"/> if this resource doesn't contain
		/// discontinuous content appropriate for passage retrieval.</returns>
		public static ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");

			return resource.MilestoneIndexes.Where(x => x.DataType is BibleDataType && x.GetReferenceSupersets() != null &&
				versifiedResourceManager.IsResourceVersifiedForDataType(resource.ResourceId, x.DataType)).FirstOrDefault();
		}
		#endregion // IndexForResource

		#region public properties
		/// <summary>
		/// Get the list of <see cref="Unit"/> objects that this block is broken up into.
		/// </summary>
		public override ReadOnlyCollection<Unit> Units
		{
			get { return m_listUnitsReadOnly; }
		}
		#endregion // public properties		

		/// <summary>
		/// Create a list of session references for the given list of managed sections.
		/// </summary>
		/// <param name="sections">The necessary list of sections used to give bounds to
		/// each session.</param>
		/// <param name="workState">The context object that indicates the progress of this operation and 
		/// allows it to be canceled.</param>
		/// <returns>The list of unique references.</returns>
		protected override ReadOnlyCollection<ReadOnlyCollection<ResourceReference>> GenerateUniqueSessionReferenceRanges(IList<Section> sections, IWorkState workState)
		{
			var listSessionta = new List<ReadOnlyCollection<ResourceReference>>();

			// Each session runs from one section's first unit up to the next section's first unit,
			// and the last session runs to the end of the unit list.
			for (int i = 0; !workState.Canceled && i < sections.Count; i++)
			{
				int nStartIndex = sections[i].FirstUnit.Index;
				int nEndIndex = ((i + 1 < sections.Count) ? sections[i + 1].FirstUnit.Index : m_listUnits.Count);

				// Adjacent verse references are merged first, so each range can be tested as a
				// whole against chapter boundaries.
				var coll = m_dataType.MergeReferences(GetUnitReferences(nStartIndex, nEndIndex));

				var sessionReferences = new List<DataTypeReference>(coll.Count);

				foreach (BibleReference reference in coll)
				{
					// Detect verses that need to be converted to a chapter reference
					var s1 = reference.StartPoint;
					var s2 = s1.PreviousVerse;
					// A range with no verse before it, or whose previous verse lies in another
					// chapter, begins a chapter.
					bool isPrevDifferentChapter = s2 == null || IsDifferentChapter(s2.Value, s1.Value);
					bool isNextDifferentChapter = false;
					if (isPrevDifferentChapter)
					{
						var s3 = reference.EndPoint;
						var s4 = s3.NextVerse;
						isNextDifferentChapter = s4 == null || IsDifferentChapter(s3.Value, s4.Value);
					}

					// A range that begins and ends on chapter boundaries is stored as whole
					// chapters. For example, a range from the first verse of chapter 3 to the last
					// verse of chapter 4 becomes the chapter range 3 to 4, and a single whole
					// chapter becomes that chapter alone.
					if (isPrevDifferentChapter && isNextDifferentChapter)
					{
						var firstChapter = reference.FirstChapter;
						var lastChapter = reference.LastChapter;
						sessionReferences.Add(firstChapter != lastChapter ? firstChapter.DataType.CreateReferenceRange(firstChapter, lastChapter) : firstChapter);
					}
					else
					{
						sessionReferences.Add(reference);
					}
				}

				// A section that yields no references produces no session, so the result can have
				// fewer entries than there are sections.
				if (sessionReferences.Count > 0)
				{
					listSessionta.Add(sessionReferences.ConvertAll(dataTypeReference => (ResourceReference)new DataTypeResourceReference(m_resource, dataTypeReference)).AsReadOnly());
				}
			}

			return listSessionta.AsReadOnly();
		}

		#region private constructors
		/// <summary>
		/// Blank constructor.
		/// </summary>
		OrganizedBibleBlock()
		{
			m_listUnits = new List<BibleUnit>();
			m_listBooks = new List<Section>();
			m_listChapters = new List<Section>();
			m_listPericopes = new List<Section>();
		}
		#endregion // private constructors		

		#region ConvertPericopeSetRangeStarts
		/// <summary>
		/// Convert a collection of references from a <see cref="PericopeSet"/> (in terms
		/// of the pericope set's data type) to be in terms of the data type of the original
		/// resource.
		/// </summary>
		/// <param name="references">The references.</param>
		/// <param name="dataType">The data type that the original resource is using.</param>
		/// <returns>The converted references.</returns>
		private static IEnumerable<BibleReference> ConvertPericopeSetRangeStarts(IEnumerable<BibleReference> references, DataType dataType)
		{
			// A conversion can yield several references; the earliest in order is kept as the
			// start.
			return references.Select(reference =>
				(BibleReference)(((DataTypeReference) reference).ConvertTo(dataType).Order().FirstOrDefault())).WhereNotNull();
		}
		#endregion // ConvertPericopeSetRangeStarts		

		#region GetUnitReferences
		private IEnumerable<DataTypeReference> GetUnitReferences(int nStartIndex, int nEndIndex)
		{
			for (int unitIndex = nStartIndex; unitIndex < nEndIndex; unitIndex++)
			{
				yield return m_listUnits[unitIndex].BibleReference;
			}
		}
		#endregion // GetUnitReferences

		#region IsDifferentChapter
		private static bool IsDifferentChapter(BibleReferencePointData dataFirst, BibleReferencePointData dataSecond)
		{
			// Chapter letters count, so a lettered chapter is treated as different from the plain
			// chapter with the same number.
			return (dataFirst.Book != dataSecond.Book || dataFirst.Chapter != dataSecond.Chapter || dataFirst.ChapterLetter != dataSecond.ChapterLetter);
		}
		#endregion // IsDifferentChapter

		#region LinkUpSections
		static void LinkUpSections(IList<Section> sections)
		{
			// link up the Next pointers for the sections
			for (int iSection = 0; iSection + 1 < sections.Count; iSection++)
			{
				sections[iSection].Next = sections[iSection + 1];
			}
		}
		#endregion // LinkUpSections

		#region AddSectionsToUnits
		/// <summary>
		/// Given a list of sections, make sure that each of the units has a pointer back to the 
		/// section that is associated with the unit.
		/// </summary>
		/// <param name="sections">The collection of sections.</param>
		void AddSectionsToUnits(IList<Section> sections)
		{
			// Units before the first section's first unit get no section of this kind.
			if (sections == null || sections.Count == 0)
				return;

			int iSectionIndex = 0;

			var section = sections[iSectionIndex];

			for (int i = section.FirstUnit.Index; i < m_listUnits.Count; i++)
			{
				var unit = m_listUnits[i];

				if (iSectionIndex + 1 < sections.Count)
				{
					// Sections are walked in step with the units, which only works when both are
					// in unit order.
					if (sections[iSectionIndex + 1].FirstUnit == unit)
					{
						++iSectionIndex;
						section = sections[iSectionIndex];
					}
				}

				unit.AddSection(section);
			}
		}
		#endregion // AddSectionsToUnits

		#region AddAsUnit
		void AddAsUnit(BibleReference reference, HashSet<BibleReference> setPericopeReferences)
		{
			BibleReferencePoint pointStart = reference.StartPoint;
			// References without a verse, such as headings, never become units.
			if (!pointStart.HasVerse)
				return;

			BibleReference refPrevious = null;
			if (m_listUnits.Count > 0)
				refPrevious = m_listUnits[m_listUnits.Count - 1].BibleReference;

			if (refPrevious != null)
			{
				// This is the verse right after the previous unit. When it differs from the new
				// start and the verse after it is the new start, exactly one verse was skipped.
				var pointPreviousLastVerse = ((BibleReference)refPrevious.EndPoint).NextVerse;
				if (pointPreviousLastVerse != null && pointPreviousLastVerse != pointStart)
				{
					var pointMissingVerse = pointPreviousLastVerse.NextVerse;
					if (pointMissingVerse == pointStart)
					{
						// There is a verse missing out of Versemap
						// This undermines our passage organization plans, because the app is then trying to get the stuff from the chapter inbetween
						// See T3 FN 172-15
						var newvalue = pointPreviousLastVerse.Value;
						var oldvalue = pointMissingVerse.Value;

						// The skipped verse is restored only when both points are verse 0 or both
						// are nonzero, so chapter headers are not mixed with real verses.
						if ((newvalue.Verse == 0) && (oldvalue.Verse == 0) || (pointPreviousLastVerse.Value.Verse != 0 && pointMissingVerse.Value.Verse != 0))
						{
							Log.Debug("Adding 'missing' verse back from versemap: {0}", pointPreviousLastVerse.SaveToString());

							DoAddAsUnit(refPrevious, pointPreviousLastVerse, setPericopeReferences);
							// The restored verse becomes the previous unit, so the book and
							// chapter tests then compare against it.
							refPrevious = pointPreviousLastVerse;
						}
					}
				}
			}

			DoAddAsUnit(refPrevious, reference, setPericopeReferences);
		}

		void DoAddAsUnit(BibleReference refPrevious, BibleReference reference, HashSet<BibleReference> setPericopeReferences)
		{
			BibleUnit unitNew = new BibleUnit(m_listUnits.Count, reference);
			m_listUnits.Add(unitNew);

			if (refPrevious != null)
			{
				BibleReferencePointData dataPrev = refPrevious.StartPoint.Value;
				BibleReferencePointData dataNew = reference.StartPoint.Value;

				// A book change also fails the chapter test below, so both a book section and a
				// chapter section start at that unit.
				if (dataPrev.Book != dataNew.Book)
				{
					m_listBooks.Add(new Section { FirstUnit = unitNew, Priority = c_nBookPriority, IsImportant = true });
				}

				if (IsDifferentChapter(dataPrev, dataNew))
				{
					m_listChapters.Add(new Section { FirstUnit = unitNew, Priority = c_nChapterPriority, IsImportant = IsPsalmBeginning(reference) });
				}
			}
			else
			{
				// The first unit always opens a book section and a chapter section.
				m_listBooks.Add(new Section { FirstUnit = unitNew, Priority = c_nBookPriority });
				m_listChapters.Add(new Section { FirstUnit = unitNew, Priority = c_nChapterPriority, IsImportant = IsPsalmBeginning(reference) });
			}

			// A unit only starts a pericope on an exact reference match.
			if (setPericopeReferences.Contains(reference))
			{
				m_listPericopes.Add(new Section { FirstUnit = unitNew, Priority = c_nPericopePriority });
			}
		}
		#endregion // AddAsUnit

		#region Nullify
		/// <summary>
		/// Set all lists to null, basically deleting this object and its data.
		/// </summary>
		void Nullify()
		{
			m_listUnits = null;
			m_listBooks = null;
			m_listChapters = null;
			m_listPericopes = null;
		}
		#endregion // Nullify

		#region IsPsalmBeginning
		/// <summary>
		/// True for a Psalms reference (canonical book 19) whose first verse is the first or second
		/// verse point of its chapter, which covers the numbered heading verse.
		/// </summary>
		private static bool IsPsalmBeginning(DataTypeReference reference)
		{
			var bibleRef = reference as BibleReference;
			return (bibleRef != null &&
					// Psalm
					bibleRef.StartPoint.Book.CanonicalNumber == 19 &&

					// 001 verse
					(
						(bibleRef.StartPoint.FirstVerse).FirstChapter == bibleRef.StartPoint.FirstVerse.PreviousVerse.IfNotNull(v => v.NextChapter) ||
						((bibleRef.StartPoint.FirstVerse).FirstChapter == bibleRef.StartPoint.FirstVerse.PreviousVerse.IfNotNull(v => v.PreviousVerse).IfNotNull(v2 => v2.NextChapter))
					)
				);
		}
		#endregion // IsPsalmBeginning

		#region instance variables

		readonly Resource m_resource;
		readonly DataType m_dataType;
		readonly ReadOnlyCollection<Unit> m_listUnitsReadOnly;
		List<BibleUnit> m_listUnits;
		List<Section> m_listBooks;
		List<Section> m_listChapters;
		List<Section> m_listPericopes;

		#endregion // instance variables

		static readonly Sytato.Utility.Logging.Logger Log = Sytato.Utility.Logging.LogManager.GetLogger("OrganizedBibleBlock");
	}
}
