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

		public DataTypeReference Reference { get; }

		public Uri Uri { get; }

		public override string ToString()
		{
			return Uri.ToString();
		}
	}
}
