/*
 * Presents a timeline XML document (root element "zenmevio-timeline") as a library resource,
 * delegating identity, title and stream access to a core object and wrapping each core access in a
 * KeepAliveScope or KeepAliveStream tied to this instance. Each top-level event-group child of the
 * root is one display article, and an indexed offset encodes both the article and a text offset
 * within it. Saved positions and text ranges are rebuilt from parameter strings with strict
 * validation. The methods that read content (indexing, article titles, offset lookup) each reopen
 * the timeline stream and load the whole document into an XDocument.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Resources.Timelines.DisplayControl;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;

#endregion

namespace Sytato.DigitalLibrary.Resources.Timelines
{
	[ObjectiveCVisible]
	public class TimelineResource : StandardResource, IIndexable
	{
		/// <summary>
		/// Width of each article's offset band: offset = article * 100000 + text offset inside that
		/// article, so offset 250123 means article 2, text offset 50123.
		/// </summary>
		internal const int DisplayArticleLength = 100000;
		private const string c_strTimelineName = "zenmevio-timeline";
		/// <summary>
		/// Element and attribute names looked up in the timeline XML; a date element carries either
		/// a "point" or a "start" attribute.
		/// </summary>
		private const string c_strEventGroup = "event-group";
		private const string c_strEvent = "event";
		private const string c_strDate = "date";
		private const string c_strDatePoint = "point";
		private const string c_strDateStart = "start";
		private const string c_strTitle = "title";
		/// <summary>
		/// Source of identity, title, version, description, article count and the raw timeline
		/// stream.
		/// </summary>
		private readonly TimelineResourceCore m_core;

		internal TimelineResource(TimelineResourceCore core)
		{
			m_core = core;
		}

		/// <summary>
		/// Hands the core's stream back wrapped by KeepAliveStream together with this instance;
		/// callers dispose it.
		/// </summary>
		public Stream OpenTimeline()
		{
			return KeepAliveStream.Wrap(m_core.OpenTimeline(), this);
		}

		public SortableTitle Title
		{
			get { using (new KeepAliveScope(this)) { return m_core.Title; } }
		}

		public override string ResourceId
		{
			get { using (new KeepAliveScope(this)) { return m_core.ResourceId; } }
		}

		public override string Version
		{
			get { using (new KeepAliveScope(this)) { return m_core.Version; } }
		}

		public override bool HasDisplayArticles
		{
			get { return true; }
		}

		public override bool SupportsTextRanges
		{
			get { return true; }
		}

		public override bool SupportsWpfDisplay
		{
			get { return true; }
		}

		protected override ResourceDisplayArticle GetFirstDisplayArticleCore()
		{
			return new StandardResourceDisplayArticle(this, 0);
		}

		protected override ResourcePosition CreatePositionFromIndexedOffsetCore(int nOffset)
		{
			// Returns null rather than a position when no date can be found anywhere for the
			// event, or when the path has fewer than two indices, which happens for an event whose
			// parent is not an event-group.
			BiblicalDate bdtEventStart;
			ReadOnlyCollection<int> collEventPosition;
			// WorkState.None is passed because this lookup has no caller-supplied work state.
			GetEventPositionFromOffset(nOffset, out bdtEventStart, out collEventPosition, WorkState.None);

			if (bdtEventStart == null || collEventPosition.Count < 2)
				return null;

			return new TimelineResourcePosition(this, bdtEventStart, collEventPosition);
		}

		protected override ResourceTextRange CreateTextRangeFromIndexedOffsetCore(int nOffset, int nLength)
		{
			return new TimelineResourceTextRange(this, nOffset, nLength);
		}

		protected override ResourcePosition LoadPositionCore(string strSaved)
		{
			var parameters = new ParametersDictionary(strSaved); // string.Empty is the saved position name

			string strSavedResourceId = parameters.GetValueOrDefault(string.Empty);
			string strSavedType = parameters.GetValueOrDefault("PositionType");

			// The unnamed parameter must hold this resource's id and "PositionType" must be
			// present; otherwise the string belongs to another resource or is not a position.
			if (strSavedResourceId != m_core.ResourceId || strSavedType == null)
				throw new FormatException("The string is not a valid saved position for this resource.");

			var eType = EnumUtility.Parse<TimelineResourcePositionType>(strSavedType);
			TimelineDate dtDisplayedDates = null;
			BiblicalDate bdtFit = null;
			double dblDaysPerPixel = 0.0;
			ReadOnlyCollection<int> collPosition = null;

			// The optional parameters are parsed first and their combination is checked
			// afterwards; any parse failure is reported as the same FormatException.
			string strSavedDisplayedDates = parameters.GetValueOrDefault("DisplayedDates");
			if (strSavedDisplayedDates != null)
			{
				try
				{
					dtDisplayedDates = new TimelineDate(strSavedDisplayedDates);
				}
				catch (FormatException ex)
				{
					throw new FormatException("The string is not a valid saved position for this resource.", ex);
				}
			}

			string strSavedStartDate = parameters.GetValueOrDefault("StartDate");
			if (strSavedStartDate != null)
			{
				bdtFit = new BiblicalDate();
				// ParseBiblicalDate fills the instance by reference; an empty result counts as an
				// unparsable date.
				BiblicalDate.ParseBiblicalDate(strSavedStartDate, ref bdtFit);
				if (bdtFit.IsEmpty)
				{
					throw new FormatException("The string is not a valid saved position for this resource.");
				}
			}

			string strSavedDaysPerPixel = parameters.GetValueOrDefault("DaysPerPixel");
			if (strSavedDaysPerPixel != null && !double.TryParse(strSavedDaysPerPixel, out dblDaysPerPixel))
			{
				throw new FormatException("The string is not a valid saved position for this resource.");
			}

			string strSavedEventPosition = parameters.GetValueOrDefault("EventPosition");
			if (strSavedEventPosition != null)
			{
				// EventPosition is a pipe-separated list of unsigned integers, e.g. "1|3" becomes
				// [1, 3]; NumberStyles.None rejects signs, spaces and separators.
				string[] astrPosition = strSavedEventPosition.Split('|');
				collPosition = astrPosition
					.Select(x =>
					{
						int nValue;
						if (!int.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out nValue))
						{
							throw new FormatException("The string is not a valid saved position for this resource.");
						}
						return nValue;
					})
					.ToList()
					.AsReadOnly();
			}

			TimelineResourcePosition position;
			// DisplayedDates must stand alone: it cannot be combined with StartDate or
			// DaysPerPixel, and a FitAll position additionally requires a point date.
			if (dtDisplayedDates != null)
			{
				if (strSavedStartDate != null || strSavedDaysPerPixel != null)
				{
					throw new FormatException("The string is not a valid saved position for this resource.");
				}

				if (eType == TimelineResourcePositionType.FitAll)
				{
					if (dtDisplayedDates.Type != DateType.Point)
					{
						throw new FormatException("The string is not a valid saved position for this resource.");
					}

					position = new TimelineResourcePosition(this, eType, dtDisplayedDates);
				}
				else
				{
					position = new TimelineResourcePosition(this, dtDisplayedDates);
				}
			}
			else if (strSavedStartDate != null)
			{
				// The condition is true only when both DaysPerPixel and EventPosition are absent,
				// so a StartDate needs at least one of them.
				if ((strSavedDaysPerPixel == null) == (collPosition == null) && strSavedDaysPerPixel == null)
				{
					throw new FormatException("The string is not a valid saved position for this resource.");
				}

				// When both are present, DaysPerPixel wins and the EventPosition list is ignored.
				if (strSavedDaysPerPixel != null)
				{
					position = new TimelineResourcePosition(this, bdtFit, dblDaysPerPixel);
				}
				else
				{
					position = new TimelineResourcePosition(this, bdtFit, collPosition);
				}
			}
			else if (strSavedDaysPerPixel != null)
			{
				position = new TimelineResourcePosition(this, dblDaysPerPixel);
			}
			else if (eType == TimelineResourcePositionType.FitAll)
			{
				// A FitAll position may carry no parameters besides its type; any other type with
				// no parameters falls through to the exception.
				position = new TimelineResourcePosition(this);
			}
			else
			{
				throw new FormatException("The string is not a valid saved position for this resource.");
			}

			return position;
		}

		protected override ResourceTextRange LoadTextRangeCore(string strSaved)
		{
			// string.Empty is the saved text range name
			if (!string.IsNullOrEmpty(strSaved))
			{
				var parameters = new ParametersDictionary(strSaved);
				if (parameters.GetValueOrDefault(string.Empty) == TimelineResourceTextRange.Name)
				{
					string strSavedOffset = parameters.GetValueOrDefault("Offset");
					int nOffset;
					// The range is built only when both Offset and Length parse as unsigned
					// integers; otherwise control falls through to the exception.
					if (strSavedOffset != null && int.TryParse(strSavedOffset, NumberStyles.None,
						CultureInfo.InvariantCulture, out nOffset))
					{
						string strSavedLength = parameters.GetValueOrDefault("Length");
						int nLength;
						if (strSavedLength != null && int.TryParse(strSavedLength, NumberStyles.None,
							CultureInfo.InvariantCulture, out nLength))
						{
							return new TimelineResourceTextRange(this, nOffset, nLength);
						}
					}
				}
				else
				{
					// could be a saved range for an older version of the resource
					return new TimelineResourceTextRange(this);
				}
			}

			throw new FormatException("The string is not a valid saved text range for this resource.");
		}

		protected override ResourceDisplay CreateWpfDisplayCore()
		{
			return new TimelineResourceDisplayModel(this);
		}

		public void IndexContent(IIndexer indexer, ResourceManager resourceManager,
			ReverseInterlinearManager reverseInterlinearManager,
			LibraryCatalog libraryCatalog, IWorkState state)
		{
			using (Stream stmTimeline = OpenTimeline())
			{
				// A null stream is reported as a resource failure, but a document whose root is
				// not the timeline element is silently left unindexed.
				if (stmTimeline == null)
				{
					throw new ResourceFailureException(m_core.ResourceId, string.Empty,
						"Could not open timeline for indexing.");
				}

				using (XmlReader reader = XmlReader.Create(stmTimeline, new XmlReaderSettings
				{
					IgnoreWhitespace = true
				}))
				{
					XDocument doc = XDocument.Load(reader);
					XElement root = doc.Element(c_strTimelineName);
					if (root != null)
					{
						// The parsed root, resource id, caller's indexer and work state all go to
						// TimelineResourceIndexer, which walks the XML.
						var indexer2 = new TimelineResourceIndexer(root, m_core.ResourceId, indexer, state);
						indexer2.Index();
					}
				}
			}
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (new KeepAliveScope(this))
			{
				// Resource id and version come through the keep-alive properties, the remaining
				// fields straight from the core, all inside one scope.
				return new StandardResourceMetadata
				{
					ResourceId = ResourceId,
					Version = Version,
					MetadataLanguage = m_core.MetadataLanguage,
					ResourceType = "zenmevio.timelines",
					Titles = new[] { m_core.Title.Text },
					Description = m_core.Description
				};
			}
		}

		protected override byte[] GetCoverImage()
		{
			// The cover is the same embedded JPEG for every timeline, read completely into a byte
			// array whose size is the stream length.
			using (Stream stmCover = Assembly.GetExecutingAssembly().GetManifestResourceStream(
				"Sytato.DigitalLibrary.Resources.Timelines.Resources.TimelineCover.jpg"))
			{
				var abData = new byte[stmCover.Length];
				StreamUtility.ReadExactly(stmCover, abData, 0, (int)stmCover.Length);
				return abData;
			}
		}

		protected override string GetArticleTitle(int nArticle)
		{
			// IfNotNull passes a missing title through as null instead of converting it.
			return
				GetArticleRichTextTitle(nArticle)
				.IfNotNull(x => RichTextToPlainText.Convert(x));
		}

		protected override ReadOnlyCollection<RichTextElement> GetArticleRichTextTitle(int nArticle)
		{
			ReadOnlyCollection<RichTextElement> titleHtml = null;
			// Read the information about the event group from the DOM:
			using (Stream stmTimeline = this.OpenTimeline())
			{
				using (XmlReader reader = XmlReader.Create(stmTimeline, new XmlReaderSettings()
				{
					IgnoreWhitespace = true
				}))
				{
					XDocument doc = XDocument.Load(reader);
					XElement elemTimeline = doc.Element(c_strTimelineName);
					// The article number picks the nth event-group directly under the root;
					// ElementAt throws when it is out of range.
					XElement eventGroup = elemTimeline.Elements(c_strEventGroup).ElementAt(nArticle);

					// Get event group title element xml
					XElement titleXml = eventGroup.Element(c_strTitle);
					if (titleXml != null)
					{
						// Returns null when the event group has no title element.
						titleHtml = TimelineResourceContentUtility.ConvertLdls3XhtmlContent(titleXml);
					}
				}
			}

			return titleHtml;
		}

		protected override bool IsValidArticle(int nArticle)
		{
			// Valid article numbers run from 0 to the core's article count minus one.
			return nArticle >= 0 && nArticle < m_core.Articles;
		}

		protected override ResourcePosition CreatePositionFromArticle(int nArticle)
		{
			// An article starts at offset article * 100000, e.g. article 3 maps to 300000, which
			// resolves to the first text in that event group.
			return CreatePositionFromIndexedOffset(nArticle*DisplayArticleLength);
		}

		protected override ResourceTextRange GetTextRangeFromArticle(int nArticle)
		{
			return null;
		}

		protected override ResourceDisplayArticle GetPreviousArticle(int nArticle)
		{
			// Article 0 has no previous article, and the last article (Articles - 1) has no next
			// one.
			return nArticle == 0 ? null : new StandardResourceDisplayArticle(this, nArticle - 1);
		}

		protected override ResourceDisplayArticle GetNextArticle(int nArticle)
		{
			return nArticle == m_core.Articles - 1 ? null : new StandardResourceDisplayArticle(this, nArticle + 1);
		}

		/// <summary>
		///     Returns the start date of the event at the specified offset
		///     and the positions in the timeline tree of that event and all of its ancestors.
		///		If the event has no date of its own, the earliest date found within it is returned.
		/// </summary>
		/// <param name="nOffset">The offset of an event.</param>
		/// <param name="bdtEventStart">The start date of the event at the specified offset.</param>
		/// <param name="collEventPosition">A collection of positions detailing the location of the event.</param>
		/// <param name="state">Object used to gather information about current worker process.</param>
		private void GetEventPositionFromOffset(int nOffset, out BiblicalDate bdtEventStart,
			out ReadOnlyCollection<int> collEventPosition, IWorkState state)
		{
			using (Stream stmTimeline = OpenTimeline())
			using (XmlReader reader = XmlReader.Create(stmTimeline, new XmlReaderSettings {IgnoreWhitespace = true}))
			{
				XDocument doc = XDocument.Load(reader);
				XElement root = doc.Element(c_strTimelineName);
				var visitor = new TimelineContentVisitor();
				XElement elemEvent = null;

				// Find the element that contains the offset using TimelineVisitor.
				// This should always be an event within an event-group.
				visitor.FoundText += (sender, e) =>
				{
					// Picks the first text run whose end lies past the in-article offset; with
					// runs [0,40) and [40,90), offset 50 selects the second because 40 + 50 > 50.
					if (e.Offset + e.Length > (nOffset % TimelineResource.DisplayArticleLength))
					{
						// We should only find the element at the offset once
						Verify.IsNull(elemEvent);
						elemEvent = e.Element;
						// Cancelling stops the visitor after the first match, which Verify.IsNull
						// enforces.
						visitor.Cancel();
					}
				};

				// Limit the search to the article indicated by nOffset
				visitor.Visit(Enumerable.ElementAt(
					root.Elements(c_strEventGroup), nOffset/DisplayArticleLength), state);

				// The offset must land on some text; an offset beyond the article's last text
				// fails this check.
				Verify.IsNotNull(elemEvent);

				XElement elemEventGroup = elemEvent.Parent;
				Verify.IsTrue(elemEventGroup.Name == c_strEventGroup || elemEventGroup.Name == c_strEvent);

				// The element holding the matched text is either an event-group or an event, and
				// its own date element is tried first.
				bdtEventStart = GetDateFromXml(elemEventGroup.Element(c_strDate));
				if (bdtEventStart == null)
				{
					// If there is no date at the event level,
					// find the earliest date that appears in the event
					XElement startElement = elemEventGroup;
					if (elemEventGroup.Name == c_strEvent)
					{
						// For an event without a date, the earliest date anywhere in its enclosing
						// group is used instead.
						startElement = elemEventGroup.Parent;
					}

					IEnumerable<BiblicalDate> eventDates = startElement
						.Descendants(c_strDate)
						.Select(elemDate => GetDateFromXml(elemDate))
						.WhereNotNull();

					if (eventDates.Any())
					{
						bdtEventStart = eventDates.Min();
					}
				}

				// define the event's position solely by its group offset
				var collPosition = new List<int>();
				// Text directly in a group gets a trailing 0, while an event gets its sibling
				// index plus 1, so 0 never collides with an event slot.
				if (elemEventGroup.Name == c_strEventGroup)
				{
					// Is an event group
					collPosition.Add(0);
					collPosition.Insert(0, GetElementIndex(elemEventGroup));
				}
				else
				{
					// Is an event
					collPosition.Insert(0, GetElementIndex(elemEventGroup) + 1);
				}

				// Each enclosing event-group prepends its index until the root is reached; an
				// event at index 2 in root group 1 yields [1, 3], and text directly in that group
				// yields [1, 0].
				for (XElement elemGroup = elemEventGroup.Parent;
					 elemGroup != null && elemGroup.Name == c_strEventGroup;
					 elemGroup = elemGroup.Parent)
				{
					collPosition.Insert(0, GetElementIndex(elemGroup));
				}

				collEventPosition = collPosition.AsReadOnly();
			}
		}

		/// <summary>
		/// Reads the "point" attribute, falling back to "start"; a missing element, missing
		/// attributes, an unparsable value or an empty date all give null.
		/// </summary>
		private static BiblicalDate GetDateFromXml(XElement elemDate)
		{
			BiblicalDate bdtDate = null;
			if (elemDate != null)
			{
				string strDate = (string)elemDate.Attribute(c_strDatePoint);
				if (string.IsNullOrEmpty(strDate))
				{
					strDate = (string)elemDate.Attribute(c_strDateStart);
				}

				if (!string.IsNullOrEmpty(strDate))
				{
					try
					{
						bdtDate = new BiblicalDate(strDate);
					}
					catch (FormatException)
					{
						// Just ignore it
						bdtDate = null;
					}

					if (bdtDate != null && bdtDate.IsEmpty)
					{
						bdtDate = null;
					}
				}
			}

			return bdtDate;
		}

		/// <summary>
		/// Gets the index (offset) of an element among its siblings, ignoring all elements except 
		/// for 'event' and 'event-group' elements, which are the only element types relevant in the
		/// timeline resource. This function performs the same purpose as the LINQ-to-XML IndexOf()
		/// extension method, only this method doesn't take into account irrelevant elements which
		/// don't actually contribute to the index.
		/// </summary>
		private static int GetElementIndex(XElement element)
		{
			// Only preceding element siblings named event or event-group are counted, so with
			// siblings title, event, event the last event gets index 1.
			return element
				.NodesBeforeSelf()
				.OfType<XElement>()
				.Where(elem => elem.Name == c_strEvent || elem.Name == c_strEventGroup)
				.Count();
		}
	}
}
