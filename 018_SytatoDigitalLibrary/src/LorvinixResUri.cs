/*
 * Builds and parses "lorvinixres:" URIs. The constructor checks that a resource id is given,
 * copies the parts from LorvinixResUriData, and writes every part that is set into one escaped
 * parameter string after the scheme. TryCreate(Uri) reverses this: it checks the scheme, unescapes
 * the text, reads each key back and hands the result to TryCreate(LorvinixResUriData). The parts
 * and Uri are set only in the constructor, so they always match.
 */
using System;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// What a link into a resource names: the resource, and a reference, headword, article, position
	/// or offset within it.
	/// </summary>
	public sealed class LorvinixResUriData
	{
		public string ResourceId { get; set; }
		public DataTypeReference Reference { get; set; }
		public string Headword { get; set; }
		public DataTypeReference OverrideReference { get; set; }
		public string Article { get; set; }
		public string Position { get; set; }
		public int? Offset { get; set; }
	}

	/// <summary>
	/// The URI of a link into a resource: "lorvinixres:" and the link's parts as parameters, e.g.
	/// "lorvinixres:ResourceId=LLS%3A1;Reference=Bible.Jn3.16".
	/// </summary>
	[ObjectiveCVisible]
	public sealed class LorvinixResUri
	{
		public static readonly string Scheme = "lorvinixres";

		public LorvinixResUri(LorvinixResUriData data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			if (string.IsNullOrEmpty(data.ResourceId))
				throw new ArgumentException("A resource link needs a resource id.", "data");

			ResourceId = data.ResourceId;
			Reference = data.Reference;
			Headword = data.Headword;
			OverrideReference = data.OverrideReference;
			Article = data.Article;
			Position = data.Position;
			Offset = data.Offset;

			// ResourceId always comes first. A part that is null is left out, so parsing it back
			// gives null again. For example, ResourceId "LLS:1" with Offset 12 gives the pairs
			// ResourceId/LLS:1 and Offset/12.
			var keysAndValues = new System.Collections.Generic.List<string> { "ResourceId", ResourceId };
			if (Reference != null)
				keysAndValues.AddRange(new[] { "Reference", Reference.SaveToString() });
			if (Headword != null)
				keysAndValues.AddRange(new[] { "Headword", Headword });
			if (OverrideReference != null)
				keysAndValues.AddRange(new[] { "OverrideReference", OverrideReference.SaveToString() });
			if (Article != null)
				keysAndValues.AddRange(new[] { "Article", Article });
			if (Position != null)
				keysAndValues.AddRange(new[] { "Position", Position });
			if (Offset.HasValue)
				keysAndValues.AddRange(new[] { "Offset", Offset.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) });
			var parameters = new ParametersDictionary(keysAndValues.ToArray());
			// The parameter string is escaped as a whole, and TryCreate(Uri) unescapes it as a
			// whole before parsing.
			Uri = new Uri(Scheme + ":" + Uri.EscapeDataString(parameters.ToString()));
		}

		/// <summary>
		/// Makes the URI of the link, or returns null if the data names no resource.
		/// </summary>
		public static LorvinixResUri TryCreate(LorvinixResUriData data)
		{
			return data == null || string.IsNullOrEmpty(data.ResourceId) ? null : new LorvinixResUri(data);
		}

		/// <summary>
		/// Parses a resource link URI, or returns null if it is not one.
		/// </summary>
		public static LorvinixResUri TryCreate(Uri uri)
		{
			// A relative URI or another scheme gives null rather than an exception.
			if (uri == null || !uri.IsAbsoluteUri || uri.Scheme != Scheme)
				return null;
			// Skips the scheme and its colon (Scheme.Length + 1 characters) of the original text.
			var parameters = new ParametersDictionary(Uri.UnescapeDataString(uri.OriginalString.Substring(Scheme.Length + 1)));
			int nOffset;
			// An offset that is missing or not an integer becomes null, and the rest of the link
			// still parses.
			string strOffset = parameters.GetValueOrDefault("Offset");
			// Going through TryCreate(data) makes a URI with no ResourceId give null, not the
			// constructor's ArgumentException.
			return TryCreate(new LorvinixResUriData
			{
				ResourceId = parameters.GetValueOrDefault("ResourceId"),
				Reference = parameters.GetValueOrDefault("Reference").IfNotNull(DataTypeUtility.TryLoadReference),
				Headword = parameters.GetValueOrDefault("Headword"),
				OverrideReference = parameters.GetValueOrDefault("OverrideReference").IfNotNull(DataTypeUtility.TryLoadReference),
				Article = parameters.GetValueOrDefault("Article"),
				Position = parameters.GetValueOrDefault("Position"),
				Offset = strOffset != null && int.TryParse(strOffset, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out nOffset) ? nOffset : (int?) null,
			});
		}

		public string ResourceId { get; }
		public DataTypeReference Reference { get; }
		public string Headword { get; }
		public DataTypeReference OverrideReference { get; }
		public string Article { get; }
		public string Position { get; }
		public int? Offset { get; }

		public Uri Uri { get; }

		public override string ToString()
		{
			return Uri.ToString();
		}
	}
}
