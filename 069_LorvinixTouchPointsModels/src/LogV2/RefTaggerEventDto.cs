using Newtonsoft.Json;
using System;
namespace Lorvinix.TouchPoints.Models.LogV2
{
	// This class doesn't hide the URL string form of the type field so that it can be used
	// for both serialization and deserialization by Simple.Data, WebApi, etc.
	public sealed class RefTaggerEventDto
	{
		/// <summary>
		/// Date defaults to local time. It never reaches the JSON, so only in-process code sees it.
		/// </summary>
		public RefTaggerEventDto()
		{
			Date = DateTimeOffset.Now;
		}


		// Remainder of this should come from CouchDB document

		[JsonIgnore]
		public DateTimeOffset Date { get; set; }

		/// <summary>
		/// Also excluded from JSON, so the JSON version value comes from Version.
		/// </summary>
		[JsonIgnore]
		public string ApplicationVersion { get; set; }

		/// <summary>
		/// Nullable, so a document without a version can still be read.
		/// </summary>
		public int? Version { get; set; }

		public string DocumentUrl { get; set; }
		public int ReferenceCount { get; set; }
		public int MicroreferenceCount { get; set; }

		public string BibleVersion { get; set; }

		public bool UsesSytatoLinks { get; set; }
		public bool UsesTooltips { get; set; }
	}
}
