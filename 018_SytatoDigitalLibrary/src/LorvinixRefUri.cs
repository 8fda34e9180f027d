using System;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public sealed class LorvinixRefUri
	{
		/// <summary>
		/// Scheme name only, without the trailing colon.
		/// </summary>
		public static readonly string Scheme = "logosref";

		/// <summary>
		/// The URI of a reference: the scheme and the reference's saved form, e.g. "logosref:Bible.Jn3.16".
		/// </summary>
		public LorvinixRefUri(DataTypeReference reference)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");
			Reference = reference;
			Uri = new Uri(Scheme + ":" + Uri.EscapeDataString(reference.SaveToString()));
		}

		/// <summary>
		/// Parses the URI of a reference ("logosref:…"); throws if it is not one.
		/// </summary>
		public LorvinixRefUri(string strUri)
			: this(Parse(new Uri(strUri)) ?? throw new FormatException("Not a reference URI: " + strUri))
		{
		}

		/// <summary>
		/// Parses the URI of a reference, or returns null if it is not one.
		/// </summary>
		public static LorvinixRefUri TryCreate(Uri uri)
		{
			DataTypeReference reference = uri == null ? null : Parse(uri);
			return reference == null ? null : new LorvinixRefUri(reference);
		}

		public DataTypeReference Reference { get; }

		public Uri Uri { get; }

		private static DataTypeReference Parse(Uri uri)
		{
			if (!uri.IsAbsoluteUri || uri.Scheme != Scheme)
				return null;
			return DataTypeUtility.TryLoadReference(Uri.UnescapeDataString(uri.OriginalString.Substring(Scheme.Length + 1)));
		}

		public override string ToString()
		{
			return Uri.ToString();
		}
	}
}
