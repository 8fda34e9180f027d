using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility.Collections;
using Sytato.DataTypes;
using Sytato.DataTypes.Keys;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.ReadingPlan;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// Helpers that pick the current plan readings and write sessions onto plan dates.
	/// </summary>
	public static class ReadingPlanUtility
	{
		/// <summary>
		/// Returns references from the first document that yields any: its earliest unread session
		/// before today, otherwise today's session. Returns empty on cancel or if no document
		/// yields references.
		/// </summary>
		public static ReadOnlyCollection<DataTypeReference> GetFirstUnreadOrTodaysReferences(IEnumerable<DocumentInfo> seqDocuments, IWorkState state)
		{
			ReadOnlyCollection<DataTypeReference> rgrefReferences = ListUtility.CreateReadOnlyCollection<DataTypeReference>();
			foreach (var document in seqDocuments)
			{
				if(state.Canceled)
				{
					break;
				}

				// Only reading plan documents are expected here; the cast below depends on it.
				Verify.IsTrue(document.Kind == ReadingPlanDocument.DocumentKind);

				Reading readingCurrent;
				using(var planDocument = (ReadingPlanDocument)document.Open())
				{
					DateTime dtToday = DateTime.Today;
					// Past dates are ordered ascending so the oldest unread session wins over
					// newer ones.
					readingCurrent = planDocument == null ? null : (
						(
							from dt in planDocument.GetDatesWithReadings().Where((dt) => { return dt < dtToday; })
							orderby dt
							select planDocument.GetSession(dt)
						)
						.Where((readingFind) => { return readingFind.IsRead == false; }))
						.FirstOrDefault()
						?? planDocument.GetSession(dtToday);
				}

				if(readingCurrent != null && readingCurrent.References != null)
				{
					rgrefReferences =
					(
						from reference in readingCurrent.References.SelectMany((reference) => reference).OfType<DataTypeResourceReference>()
						select reference.Reference
					)
					.ToList()
					.AsReadOnly();
				}
				// A document with no references leaves the loop going, so later documents are
				// tried.
				if(rgrefReferences.Count > 0)
				{
					break;
				}
			}

			return rgrefReferences;
		}

		/// <summary>
		/// Builds a one-year plan over the preferred Bible and returns today's slice, without any
		/// stored plan document.
		/// </summary>
		public static ReadOnlyCollection<DataTypeReference> GetTodaysTheoreticalPlanReferences(
			ResourceManager resourceManager,
			VersifiedResourceManager versifiedResourceManager,
			ResourceLists resourceLists,
			KeyLinkManager keyLinkManager,
			LibraryCatalog libraryCatalog,
			IWorkState state)
		{
			ReadOnlyCollection<KeyLinkPrioritizedResourceId> rgResources = keyLinkManager.GetPreferredResourcesForDataType(AsyncWorkItem.Current,
				new KeyLinkPriorityQuery(CommonDataTypes.Bible)
				{
					ResourceLimit = resourceLists.BibleFilter,
					ResultLimit = 1
				}
			);

			ResourceInfo? resourceInfo = null;
			if(rgResources.Count > 0)
			{
				resourceInfo = libraryCatalog.GetResourceInfo(rgResources.First().ResourceId, new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Kind, ResourceField.Type));
			}
			if(resourceInfo.HasValue)
			{
				var ri = resourceInfo.Value;
				// Only Bible monographs are analyzed; any other preferred resource gives an empty
				// result.
				if(ri.Type == "text.monograph.bible")
				{
					var resource = ResourceManagerUtility.OpenResource<Resource>(resourceManager, ri);
					if(resource != null)
					{
						var analyzedResource = new BibleResourceAnalyzer().AnalyzeResource(resource, ParallelRange.AllPassages, resourceManager, resourceLists, versifiedResourceManager, state);
						if(analyzedResource != null)
						{
							var organizedBlock = analyzedResource.Blocks.FirstOrDefault();
							if(organizedBlock != null)
							{
								DateTime dtToday = DateTime.Today;
								int nDaysInYear = Sytato.Globalization.Culture.Current.FormatCultureInfo.Calendar.GetDaysInYear(dtToday.Year);
								// One session per calendar day, e.g. 366 sessions in a leap year.
								organizedBlock.DivideIntoSessions(nDaysInYear, state);

								if(state.Canceled)
								{
									return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
								}

								// DayOfYear is 1-based, so 1 January maps to session 0.
								int nIndex = dtToday.DayOfYear - 1;
								if(nIndex < organizedBlock.Sessions.Count)
								{
									var rgReferences = ListUtility.EmptyIfNull(
										organizedBlock.Sessions[nIndex].ResourceReferences
									).OfType<DataTypeResourceReference>().Select((rr) => rr.Reference).ToList().AsReadOnly();
									if(rgReferences.Count > 0)
									{
										return rgReferences;
									}
								}
							}
						}
					}
				}
			}

			// default return value
			return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
		}

		/// <summary>
		/// Replaces all sessions in the document, assigning session N of every block to the Nth
		/// plan date from dtStart.
		/// </summary>
		public static void StoreAndDistributeReadings(AnalyzedResource analyzedResource, ReadingPlanDocument document, DateTime dtStart, DateTime dtEndInclusive, Func<DateTime, bool> fnIsDateOnPlan)
		{
			if(analyzedResource == null)
			{
				throw new ArgumentNullException("analyzedResource");
			}
			if(document == null)
			{
				throw new ArgumentNullException("document");
			}
			if(document.ResourceId == null)
			{
				throw new ArgumentNullException("document", "The document's ResourceId property cannot be null.");
			}
			if(fnIsDateOnPlan == null)
			{
				throw new ArgumentNullException("fnIsDateOnPlan");
			}

			document.ClearSessions();

			var dt = dtStart;
			// Session count is taken from the first block; the others are assumed to have at least
			// as many, or indexing below throws.
			int nMaxNumberOfSessions = analyzedResource.Blocks.Select((x) => x.Sessions.Count).FirstOrDefault();

			for(int nSession = 0; nSession < nMaxNumberOfSessions; ++nSession)
			{
				// Skips dates off the plan but stops past dtEndInclusive, so sessions beyond the
				// end date are dropped.
				for(; (!fnIsDateOnPlan(dt)) && (dt <= dtEndInclusive); dt = dt.AddDays(1))
				{
				} // Increment the date to the next date on the reading plan.

				if(fnIsDateOnPlan(dt)) // avoid adding reading sessions for dates not on the reading plan
				{
					var seqResourceReferences = new List<ReadOnlyCollection<ResourceReference>>();
					foreach(var organizedBlock in analyzedResource.Blocks)
					{
						ReadOnlyCollection<ResourceReference> rgReferences = organizedBlock.Sessions[nSession].ResourceReferences;
						if(rgReferences != null)
						{
							seqResourceReferences.Add(rgReferences);
						}
					}

					document.AddSession(dt, seqResourceReferences.AsReadOnly());
					// Moves past the date just used so two sessions never share a day.
					dt = dt.AddDays(1);
				}
			}

			// Bumped after the rebuild so consumers can tell the schedule changed.
			document.BumpScheduleId();
		}
	}
}
