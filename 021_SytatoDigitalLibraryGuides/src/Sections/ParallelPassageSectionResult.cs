/*
 * Holds one parallel-passages section (title, position and rows of passage results) and reshapes
 * its rows when NormalizeParallelSectionResults is called. Before that call, both the wide and
 * narrow collections hold the input rows unchanged, and ColumnHeaders is null. Normalization
 * builds a wide layout with one slot per column and a narrow layout listing each row's passages in
 * sorted reference order. Every member calls VerifyAccess before touching state, and IsNarrowView
 * raises a change notification through SetPropertyField.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// This class represents a Parallel Passages section result after normalization and processing for site
	/// independent view consumption.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ParallelPassageSectionResult : NotifyPropertyChangedThreadAffinedBase
	{
		private readonly string m_strSectionTitle;
		private readonly ResourcePosition m_position;
		private bool m_bIsNarrowView;
		private ReadOnlyCollection<ReadOnlyCollection<ParallelPassageResult>> m_parallelPassages;
		private ReadOnlyCollection<ReadOnlyCollection<ParallelPassageResult>> m_parallelPassagesNarrow;
		private ReadOnlyCollection<string> m_listColumns;
		public static readonly string IsNarrowViewProperty = ExpressionUtility.GetPropertyName<ParallelPassageSectionResult, bool>(x => x.IsNarrowView);

		public ParallelPassageSectionResult(string strSectionTitle, ResourcePosition position, ReadOnlyCollection<ReadOnlyCollection<ParallelPassageResult>> listParallelPassages)
		{
			m_strSectionTitle = strSectionTitle;
			m_position = position;
			m_parallelPassages = listParallelPassages;
			// Both fields start as the same rows, so the narrow accessor returns the unnormalized
			// input until normalization replaces them.
			m_parallelPassagesNarrow = listParallelPassages;
		}

		public bool IsNarrowView
		{
			get
			{
				VerifyAccess();
				return m_bIsNarrowView;
			}

			set
			{
				VerifyAccess();
				
				SetPropertyField(IsNarrowViewProperty, value, ref m_bIsNarrowView);
			}
		}

		public string SectionTitle
		{
			get
			{
				VerifyAccess();
				return m_strSectionTitle;
			}
		}

		public ResourcePosition SectionPosition
		{
			get
			{
				VerifyAccess();
				return m_position;
			}
		}

		public ReadOnlyCollection<ReadOnlyCollection<ParallelPassageResult>> ParallelSectionResults
		{
			get
			{
				VerifyAccess();
				return m_parallelPassages.AsReadOnly();
			}
		}

		public ReadOnlyCollection<ReadOnlyCollection<ParallelPassageResult>> ParallelSectionNarrowResults
		{
			get
			{
				VerifyAccess();
				return m_parallelPassagesNarrow.AsReadOnly();
			}
		}

		public ReadOnlyCollection<string> ColumnHeaders
		{
			get
			{
				VerifyAccess();
				// Null until NormalizeParallelSectionResults has run.
				return m_listColumns;
			}
		}

		internal void NormalizeParallelSectionResults(ReadOnlyCollection<DataTypeReference> listColumns)
		{
			VerifyAccess();
			var newColumns = new List<ReadOnlyCollection<ParallelPassageResult>>();
			var newColumnsDecolumnarized = new List<ReadOnlyCollection<ParallelPassageResult>>();
			foreach (var listColumnGroup in m_parallelPassages)
			{
				var newColumn = new ParallelPassageResult[listColumns.Count];
				var passageResultsDecolumnarized = new List<ParallelPassageResult>();
				// Only passages whose first reference is a BibleReference are kept, keyed by their
				// first reference converted to the common Bible type, so other passages drop out
				// of both layouts; ToDictionary throws if two passages convert to the same key.
				Dictionary<BibleReference, ParallelPassageResult> passageResultMap = (from r in listColumnGroup
				                                                                      where !r.References.IsNullOrEmpty() && r.References[0] is BibleReference
				                                                                      select r).ToDictionary(x => DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, x.References.OfType<BibleReference>()).First());
				// Walking the keys in sorted order fixes the order of each narrow row.
				foreach (
					ParallelPassageResult passageResult in passageResultMap.Keys.Sort().Cast<BibleReference>().Select(key => passageResultMap[key]))
				{
					int columnIndex = -1;
					// The passage's first book, converted to each column's data type, is compared
					// with that column's reference; the first match wins, and columnIndex stays -1
					// if none matches.
					for (int columnsIdx = 0; columnsIdx != listColumns.Count; ++columnsIdx)
					{
						if (listColumns[columnsIdx] == DataTypeUtility.ConvertIfNeeded((BibleDataType) listColumns[columnsIdx].DataType, passageResult.References.OfType<BibleReference>()).Select(x => x.FirstBook).FirstOrDefault())
						{
							columnIndex = columnsIdx;
							break;
						}
					}
					// Unmatched passages appear only in the narrow layout. A second match for a
					// filled slot merges the references with Union, so passages for Mark 1 and
					// Mark 2 in a Mark column become one result holding both.
					if (columnIndex >= 0)
						newColumn[columnIndex] = newColumn[columnIndex]==null ? passageResult : new ParallelPassageResult(newColumn[columnIndex].References.Union(passageResult.References));
					passageResultsDecolumnarized.Add(passageResult);
				}
				// Empty slots get a result with no references, so every wide row has exactly
				// listColumns.Count entries.
				newColumns.Add(newColumn.Select(r => r ?? new ParallelPassageResult(new DataTypeReference[0])).ToReadOnlyCollection());
				newColumnsDecolumnarized.Add(passageResultsDecolumnarized.ToReadOnlyCollection());
			}

			// Headers are rendered in the current culture, in the same order as the column
			// indices.
			m_listColumns = listColumns.Select(dtr => dtr.RenderCurrentCulture()).ToReadOnlyCollection();
			m_parallelPassages = newColumns.ToReadOnlyCollection();
			m_parallelPassagesNarrow = newColumnsDecolumnarized.ToReadOnlyCollection();
		}
	}
}
