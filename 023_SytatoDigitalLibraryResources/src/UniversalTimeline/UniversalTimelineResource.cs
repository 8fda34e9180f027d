using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes.Date;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline
{
	/// <summary>
	/// Resource created from a UTResource Package that allows for accessing the events of a timeline. For example, this is used by the timeline features.
	/// </summary>
	public sealed class UniversalTimelineResource : StandardResource
	{
		/// <summary>
		/// Returns list of timeline events that match the query.  Safe to call from any thread
		/// </summary>
		/// <returns>List of TimelineEvent objects, or null if the query has failed or has been cancelled.</returns>
		public ReadOnlyCollection<UniversalTimelineEventInfo> FindEvents(UniversalTimelineEventQuery query, IWorkState workState)
		{
			// Every public member wraps its work in a KeepAliveScope so the core stays alive until
			// the call returns; Core must never be read outside such a scope.
			using (var ks = new KeepAliveScope(this))
			{
				// Per the summary, null comes back when the query fails or the work state cancels
				// it, so callers must check for null.
				return Core.FindEvents(query, Core.ProcessFindResult, workState);
			}
		}

		/// <summary>
		/// Return list of events and positions in resource.  Requires a text range in the query.  Safe to call from any thread.
		/// </summary>
		/// <returns>Returns list of UniversalTimelineEventInfoPosition; throws if the query has no text range.</returns>
		public ReadOnlyCollection<UniversalTimelineEventInfoPosition> FindEventsWithResourcePositions(UniversalTimelineEventQuery query, IWorkState workState)
		{
			// Only the text range is checked here; a null query throws NullReferenceException at
			// this access rather than ArgumentException.
			if (query.TextRange == null)
			{
				throw new ArgumentException("Text range not provided");
			}

			using (var ks = new KeepAliveScope(this))
			{
				// Same search as FindEvents, but each match is processed with its position in the
				// resource.
				return Core.FindEvents(query, Core.ProcessFindPositionResult, workState);
			}
		}

		public int CountEvents(UniversalTimelineEventQuery query, IWorkState workState)
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.CountEvents(query, workState);
			}
		}

		public DateReference GetDateRange(UniversalTimelineEventQuery query, IWorkState workState)
		{
			// Both arguments are checked before the scope is entered, so a bad call fails without
			// touching the core.
			if (query == null)
			{
				throw new ArgumentNullException("query");
			}
			if (workState == null)
			{
				throw new ArgumentNullException("workState");
			}

			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetDateRange(query, workState);
			}
		}

		/// <summary>
		/// Returns UniversalTimelineEventDetails based on specified event info.
		/// </summary>
		public UniversalTimelineEventDetails GetEventDetails(UniversalTimelineEventInfo info)
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetEventDetails(info);
			}
		}

		public UniversalTimelineEventDetails GetEventDetails(BibleKnowledgebaseReference eventReference)
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetEventDetails(eventReference);
			}
		}

		public UniversalTimelineEventInfo GetEventInfo(BibleKnowledgebaseReference eventReference)
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetEventInfo(eventReference);
			}
		}

		/// <summary>
		/// Gets earliest start point and latest end point possible for this resource.
		/// </summary>
		public DateReferenceRange GetFullTimelineDateRange()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetFullTimelineDateRange();

			}
		}

		public DateReferencePoint GetEarliestStartPoint()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetEarliestStartPoint();
			}
		}

		public DateReferencePoint GetLatestPastEndPoint()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetLatestPastEndPoint();
			}
		}

		public DateReferenceRange GetFullTimelineDateRangeBiblical()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetFullTimelineDateRangeBiblical();
			}
		}

		public DateReferencePoint GetEarliestStartPointBiblical()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetEarliestStartPointBiblical();
			}
		}

		public DateReferencePoint GetLatestPastEndPointBiblical()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetLatestPastEndPointBiblical();
			}
		}

		public ReadOnlyCollection<UniversalTimelineEra> LoadTimelineEras()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.LoadTimelineEras();
			}
		}

		public ReadOnlyCollection<UniversalTimelineEventKind> GetTimelineEventTypes()
		{
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetTimelineEventTypes();
			}
		}

		public ReadOnlyCollection<UniversalTimelineEventKind> GetTimelineEventTagsBelongingToType(string typeName, bool hasEvents = true)
		{
			// A null type name is rejected here; an empty string is passed through to the core
			// unchanged.
			if (typeName == null) throw new ArgumentNullException("typeName");
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetTimelineEventTagsBelongingToType(typeName, hasEvents);
			}
		}

		public ReadOnlyDictionary<string, int> GetSubjectAreaCounts(IEnumerable<string> subjectAreas)
		{
			// A null sequence is rejected here; an empty one is passed through to the core.
			if (subjectAreas == null) throw new ArgumentNullException("subjectAreas");
			using (var ks = new KeepAliveScope(this))
			{
				return Core.GetSubjectAreaCounts(subjectAreas);
			}
		}

		public static void SetSubjectAreas(IEnumerable<string> subjectAreas)
		{
			// Static setting shared by every instance: it changes the enabled subject areas for
			// all resources, not just one, and the sequence is kept as given, not copied here.
			UniversalTimelineResourceCore.EnabledSubjectAreas = subjectAreas;
		}

		public override string ResourceId
		{
			// The scope also guards property getters, so these are callable from any thread like
			// the methods.
			get { using (var ks = new KeepAliveScope(this)) return m_core.ResourceId; }
		}

		public override string Version
		{
			get { using (var ks = new KeepAliveScope(this)) return m_core.ResourceVersion; }
		}

		protected override Stream OpenBaggageCore(string strPath)
		{
			// The baggage stream outlives this call, so no scope is used here; the stream is
			// wrapped instead so the resource stays alive until the caller disposes the stream.
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (var ks = new KeepAliveScope(this)) return m_core.GetResourceMetadata();
		}

		protected override byte[] GetCoverImage()
		{
			using (var ks = new KeepAliveScope(this))
			{
				// Both delegates reach the core while the image is built, so they run inside the
				// scope.
				return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
			}
		}

		#region Constructors

		/// <summary>
		/// Only internal code can build this wrapper; the core passed in is stored as is and is
		/// never null-checked.
		/// </summary>
		internal UniversalTimelineResource(UniversalTimelineResourceCore core)
		{
			m_core = core;
		}

		#endregion

		/// <remarks>DANGER!  This is NOT safe to call without a KeepAliveScope around it.</remarks>
		private UniversalTimelineResourceCore Core
		{
			get { return m_core; }
		}

		private readonly UniversalTimelineResourceCore m_core;
	}
}
