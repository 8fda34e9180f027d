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
			if (uri == null || !uri.IsAbsoluteUri || uri.Scheme != Scheme)
				return null;
			DataTypeReference reference = Parse(uri);
			if (reference != null)
				return new LorvinixRefUri(reference);

			// Otherwise the URI may name a headword, in the parameters form of LorvinixResUri
			// ("Headword=…&Language=…").
			string strBody = Uri.UnescapeDataString(uri.OriginalString.Substring(Scheme.Length + 1));
			var parameters = new ParametersDictionary(strBody);
			string strHeadword = parameters.GetValueOrDefault("Headword");
			if (string.IsNullOrEmpty(strHeadword))
				return null;
			string strLanguage = parameters.GetValueOrDefault("Language");
			return new LorvinixRefUri(uri, strHeadword, string.IsNullOrEmpty(strLanguage) ? default(LanguageName?) : new LanguageName(strLanguage));
		}

		private LorvinixRefUri(Uri uri, string strHeadword, LanguageName? headwordLanguage)
		{
			Uri = uri;
			Headword = strHeadword;
			HeadwordLanguage = headwordLanguage;
		}

		/// <summary>
		/// The reference, or null for the URI of a headword.
		/// </summary>
		public DataTypeReference Reference { get; }

		/// <summary>
		/// The headword, or null for the URI of a reference.
		/// </summary>
		public string Headword { get; }

		/// <summary>
		/// The language of the headword, if the URI gives one.
		/// </summary>
		public LanguageName? HeadwordLanguage { get; }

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
