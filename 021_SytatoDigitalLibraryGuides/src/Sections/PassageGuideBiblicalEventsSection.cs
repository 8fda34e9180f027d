/*
 * Builds a guide section that lists the biblical events touching the guide key's Bible reference,
 * split into events that occur in the passage and events only mentioned there. OnStartWork runs
 * DoWork, which reads the key reference on the calling context and queries the biblical events
 * resource on the thread pool. It partitions the events and builds sorted display entries through
 * CreateEvent, then returns to the synchronization context to publish OccurringEvents,
 * MentionedEvents and HasContent. GetReferenceGroups and ExportToRichTextCore read those published
 * collections to produce reference groups and rich text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Events;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class PassageGuideBiblicalEventsSection : GuideSection
	{
		public PassageGuideBiblicalEventsSection(ResourceLists resourceLists, IEnumerable<BibleDataType> bibleDataTypes)
		{
			m_resourceLists = resourceLists;
			m_bibleDataTypes = bibleDataTypes;
		}

		public override string Name
		{
			get { return "PassageGuideBiblicalEvents"; }
		}

		public override string Title
		{
			get { return OurResources.PassageGuideBiblicalEventsSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.PassageGuideBiblicalEventsSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.PassageGuideBiblicalEventsSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public string OccurringEventsTitle
		{
			get { return OurResources.PassageGuideBiblicalEventsSectionOccurringEvents; }
		}

		public string MentionedEventsTitle
		{
			get { return OurResources.PassageGuideBiblicalEventsSectionMentionedEvents; }
		}

		public ReadOnlyCollection<PassageGuideBiblicalEventsEvent> OccurringEvents
		{
			// VerifyAccess restricts reads to the owning context. The value stays null until
			// DoWork publishes it, and Clear sets it back to null.
			get { this.VerifyAccess(); return m_occurringEvents; }
			private set { this.SetPropertyField(OccurringEventsProperty, value, ref m_occurringEvents); }
		}
		/// <summary>
		/// The name is taken from the lambda rather than a literal and is passed to
		/// SetPropertyField by the private setter.
		/// </summary>
		public static string OccurringEventsProperty = ExpressionUtility.GetPropertyName((PassageGuideBiblicalEventsSection x) => x.OccurringEvents);

		public ReadOnlyCollection<PassageGuideBiblicalEventsEvent> MentionedEvents
		{
			get { this.VerifyAccess(); return m_mentionedEvents; }
			private set { this.SetPropertyField(MentionedEventsProperty, value, ref m_mentionedEvents); }
		}
		public static string MentionedEventsProperty = ExpressionUtility.GetPropertyName((PassageGuideBiblicalEventsSection x) => x.MentionedEvents);

		public override IEnumerable<AsyncAction> GetReferenceGroups()
		{
			var referenceGroups = new List<ReferenceGroup>();
			// The comparer is built from the section's Bible data types, so each group's
			// references are ordered by those types.
			var referenceComparer = ReferenceComparisonUtility.CreateComparer(m_bibleDataTypes);

			// Count is read without a null check, so the events must already be published by
			// completed work.
			if (OccurringEvents.Count > 0)
			{
				// A title-only group acts as a header, followed by one group per event holding
				// that event's distinct reference links in comparer order.
				referenceGroups.Add(new ReferenceGroup(OccurringEventsTitle));
				referenceGroups.AddRange(OccurringEvents
					.Select(occurringEvent => new ReferenceGroup(occurringEvent.Title,
						occurringEvent.Verses.OfType<RichTextReference>().Select(x => x.Reference).Distinct().Order(referenceComparer))));
			}

			if (MentionedEvents.Count > 0)
			{
				referenceGroups.Add(new ReferenceGroup(MentionedEventsTitle));
				referenceGroups.AddRange(MentionedEvents
					.Select(mentionedEvent => new ReferenceGroup(mentionedEvent.Title,
						mentionedEvent.Verses.OfType<RichTextReference>().Select(x => x.Reference).Distinct().Order(referenceComparer))));
			}

			// The groups are computed eagerly, and the single yielded action just returns the
			// finished collection.
			yield return AsyncActions.Return(referenceGroups.ToReadOnlyCollection());
		}

		public override bool SupportsSaveAsPassageList
		{
			get { return true; }
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Sermon theme keys pass this check, but OnSupportsKey below admits only those that
			// are Bible reference themes.
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return key.IsBibleReferenceTheme;
		}

		protected override GuideSection OnCopy()
		{
			// The copy shares the constructor inputs but not the computed events, which its own
			// work must fill in.
			return new PassageGuideBiblicalEventsSection(m_resourceLists, m_bibleDataTypes);
		}

		protected override void Clear()
		{
			OccurringEvents = null;
			MentionedEvents = null;
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var richText = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(this.Title, this.Subtitle));

			AddEventsRichText(richText, OccurringEventsTitle, OccurringEvents);
			AddEventsRichText(richText, MentionedEventsTitle, MentionedEvents);

			return richText;
		}

		private static void AddEventsRichText(List<RichTextElement> richText, string title, ReadOnlyCollection<PassageGuideBiblicalEventsEvent> events)
		{
			// An empty list adds nothing, not even its title paragraph.
			if (events.Count == 0)
				return;

			using (richText.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(0, 4, 0, 4) }))
				richText.Add(new RichTextRun { Text = title, FontBold = true });

			foreach (var e in events)
			{
				// A left margin of 16, against 0 for the title, indents each event under its
				// heading. Each entry is the title, a bullet separator, then the formatted verses.
				using (richText.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(16, 4, 0, 4) }))
				{
					richText.Add(new RichTextRun { Text = e.Title });
					richText.Add(new RichTextRun { Text = " • " });
					richText.AddRange(e.Verses);
				}
			}
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		private static IEnumerable<AsyncAction> DoWork(PassageGuideBiblicalEventsSection section)
		{
			using (section.StartWorking())
			{
				var resourceLists = section.m_resourceLists;
				// The key is read before switching threads, and the cast requires a Bible
				// reference key.
				var reference = (BibleReference)section.Key.Reference;

				yield return AsyncActions.SwitchToThreadPool;

				var biblicalEvents = resourceLists.OpenBiblicalEvents();
				// Without the resource, work ends inside the using block and leaves the published
				// properties and HasContent untouched.
				if (biblicalEvents == null)
					yield break;

				// Conversion to the common Bible type can produce several references, so events
				// found through more than one are merged by Id.
				var references = DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, new[] { reference }).ToReadOnlyCollection();
				var events = references.SelectMany(x => biblicalEvents.FindEventsIntersectingReference(x, AsyncWorkItem.Current)).DistinctBy(x => x.Id).ToReadOnlyCollection();
				// The key is true when any defining text intersects the original reference, giving
				// occurring events. False gives events that are only mentioned. A missing key
				// yields an empty sequence.
				var eventsLookup = events.UntilCanceled().ToLookup(x => x.DefiningTexts.Any(r => r.IntersectsWithConversion(reference)));
				var intoEvents = eventsLookup[true].ToReadOnlyCollection();
				var mentionedEvents = eventsLookup[false].ToReadOnlyCollection();

				// Occurring entries show their defining texts that intersect the passage, with an
				// empty mentions list.
				var occurringEvents = CreateEvent(reference, intoEvents, x => x.DefiningTexts,
					(eventInfo, refs) => new PassageGuideBiblicalEventsEvent(eventInfo.Id, eventInfo.Title,
						BiblicalEventsFormatUtility.FormatReferences(CommonDataTypes.Bible, refs, ListUtility.CreateReadOnlyCollection<DataTypeReference>())));

				// Mention entries use the event's mention references that intersect the passage,
				// formatted alongside all of its defining texts.
				var mentions = CreateEvent(reference, mentionedEvents, x => biblicalEvents.GetEventMentions(x.Id),
					(eventInfo, refs) => new PassageGuideBiblicalEventsEvent(eventInfo.Id, eventInfo.Title,
						BiblicalEventsFormatUtility.FormatReferences(CommonDataTypes.Bible, eventInfo.DefiningTexts, refs.ToReadOnlyCollection<DataTypeReference>())));

				// The setters raise property changes, so results are published only after
				// returning to the synchronization context.
				yield return AsyncActions.SwitchToSyncContext;

				section.OccurringEvents = occurringEvents;
				section.MentionedEvents = mentions;
				section.HasContent = events.Count != 0;
			}
		}

		/// <summary>
		/// For each event, the references come from getReferences, are converted to the common
		/// Bible type, filtered to those intersecting the passage, and sorted. Events are ordered
		/// by their earliest kept reference. Two events starting at the same verse are ordered by
		/// Rank, highest first.
		/// </summary>
		private static ReadOnlyCollection<PassageGuideBiblicalEventsEvent> CreateEvent(BibleReference reference,
			IEnumerable<EventInfo> events, Func<EventInfo, ReadOnlyCollection<BibleReference>> getReferences,
			Func<EventInfo, IEnumerable<BibleReference>, PassageGuideBiblicalEventsEvent> createEvent)
		{
			return events.UntilCanceled().Select(eventInfo => new
			{
				eventInfo,
				references = DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, getReferences(eventInfo)).Where(x => x.IntersectsWithConversion(reference)).Sort().Cast<BibleReference>(),
			}).OrderBy(x => x.references.First()).ThenByDescending(x => x.eventInfo.Rank).Select(x => createEvent(x.eventInfo, x.references)).ToReadOnlyCollection();
		}

		private readonly ResourceLists m_resourceLists;
		/// <summary>
		/// Used only to build the reference comparer in GetReferenceGroups.
		/// </summary>
		private readonly IEnumerable<BibleDataType> m_bibleDataTypes;
		/// <summary>
		/// The backing fields are written only through the private setters.
		/// </summary>
		private ReadOnlyCollection<PassageGuideBiblicalEventsEvent> m_occurringEvents;
		private ReadOnlyCollection<PassageGuideBiblicalEventsEvent> m_mentionedEvents;
	}
}
