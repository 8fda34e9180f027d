using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// The author of a sermon.
	/// </summary>
	public sealed class AuthorInfo
	{
		public AuthorInfo(string name, int? userId)
		{
			Name = name;
			UserId = userId;
		}

		public string Name { get; }

		public int? UserId { get; }
	}

	/// <summary>
	/// The church a sermon is preached for.
	/// </summary>
	public sealed class ChurchInfo
	{
		public ChurchInfo(string title, int? groupId)
		{
			Title = title;
			GroupId = groupId;
		}

		public string Title { get; }

		public int? GroupId { get; }
	}

	/// <summary>
	/// The lectionary reading a sermon follows.
	/// </summary>
	public sealed class LectionaryInfo
	{
		public LectionaryInfo(string resourceId, string reference, string lectionaryDay, string lectionarySeason, string lectionaryYear)
		{
			ResourceId = resourceId;
			Reference = reference;
			LectionaryDay = lectionaryDay;
			LectionarySeason = lectionarySeason;
			LectionaryYear = lectionaryYear;
		}

		public string ResourceId { get; }

		public string Reference { get; }

		public string LectionaryDay { get; }

		public string LectionarySeason { get; }

		public string LectionaryYear { get; }
	}

	/// <summary>
	/// When and by whom a sermon is published on its own.
	/// </summary>
	public sealed class AutoPublishInfo
	{
		public AutoPublishInfo(DateTime date, int authorId, string authorName, bool active)
		{
			Date = date;
			AuthorId = authorId;
			AuthorName = authorName;
			Active = active;
		}

		public DateTime Date { get; }

		public int AuthorId { get; }

		public string AuthorName { get; }

		public bool Active { get; }
	}

	/// <summary>
	/// An occasion on which a sermon is preached.
	/// </summary>
	public sealed class OccasionInfo
	{
		public OccasionInfo(DateTime? date, string venue, string service)
		{
			Date = date;
			Venue = venue;
			Service = service;
		}

		public DateTime? Date { get; }

		public string Venue { get; }

		public string Service { get; }
	}

	/// <summary>
	/// The kind of program a sermon was exported to.
	/// </summary>
	public enum SermonWriterExportKind
	{
		Unknown,
		Proclaim,
	}

	/// <summary>
	/// Maps export kinds to and from the names the service uses.
	/// </summary>
	public static class SermonWriterExportKindMapper
	{
		/// <summary>
		/// The service's name of the kind ("proclaim"); null for <see cref="SermonWriterExportKind.Unknown"/>.
		/// </summary>
		public static string Map(SermonWriterExportKind kind)
		{
			return kind == SermonWriterExportKind.Proclaim ? c_proclaim : null;
		}

		/// <summary>
		/// The kind a service name gives (case-insensitive); <see cref="SermonWriterExportKind.Unknown"/> for any other.
		/// </summary>
		public static SermonWriterExportKind Map(string kind)
		{
			return string.Equals(kind, c_proclaim, StringComparison.OrdinalIgnoreCase) ? SermonWriterExportKind.Proclaim : SermonWriterExportKind.Unknown;
		}

		const string c_proclaim = "proclaim";
	}

	/// <summary>
	/// An export of a sermon to another program.
	/// </summary>
	public sealed class ExportInfo
	{
		public ExportInfo(SermonWriterExportKind kind, string id, DateTime date, string proclaimServiceItemMapping)
		{
			Kind = kind;
			Id = id;
			Date = date;
			ProclaimServiceItemMapping = proclaimServiceItemMapping;
		}

		public SermonWriterExportKind Kind { get; }

		public string Id { get; }

		public DateTime Date { get; }

		public string ProclaimServiceItemMapping { get; }
	}

	/// <summary>
	/// A sermon's reference and topic tags.
	/// </summary>
	public sealed class DocumentTagsInfo
	{
		public DocumentTagsInfo(IEnumerable<string> referenceTags, IEnumerable<string> topicTags)
		{
			ReferenceTags = referenceTags?.ToList().AsReadOnly();
			TopicTags = topicTags?.ToList().AsReadOnly();
		}

		public ReadOnlyCollection<string> ReferenceTags { get; }

		public ReadOnlyCollection<string> TopicTags { get; }
	}

	/// <summary>
	/// A piece of media on a slide (its id, kind and data).
	/// </summary>
	public sealed class MediaInfo
	{
		public MediaInfo(string id, string kind, Newtonsoft.Json.Linq.JObject data)
		{
			Id = id;
			Kind = kind;
			Data = data;
		}

		public string Id { get; }

		public string Kind { get; }

		public Newtonsoft.Json.Linq.JObject Data { get; }
	}

	/// <summary>
	/// The slide group of a sermon's heading.
	/// </summary>
	public sealed class HeadingSlideGroupInfo
	{
		public HeadingSlideGroupInfo(MediaInfo media, bool? userEdited)
		{
			Media = media;
			UserEdited = userEdited;
		}

		public MediaInfo Media { get; }

		public bool? UserEdited { get; }
	}

	/// <summary>
	/// A slide group of a block: its media, the other blocks it covers, whether the user edited it.
	/// </summary>
	public sealed class SlideGroupInfo
	{
		public SlideGroupInfo(MediaInfo media, IEnumerable<string> additionalBlockIds, bool? userEdited)
		{
			Media = media;
			AdditionalBlockIds = additionalBlockIds?.ToList().AsReadOnly();
			UserEdited = userEdited;
		}

		public MediaInfo Media { get; }

		public ReadOnlyCollection<string> AdditionalBlockIds { get; }

		public bool? UserEdited { get; }
	}
}
