using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// The citation formats embedded in this assembly (loaded once by CslCitationFormatManager) and the default one.
	/// </summary>
	public static class CitationFormatManager
	{
		/// <summary>
		/// The name of the format used when none, or an unknown one, is asked for.
		/// </summary>
		public const string DefaultFormatName = "sbl";

		public static ReadOnlyDictionary<string, CitationFormat> CitationFormats
		{
			get { return s_formatManager.LoadCitationFormats(); }
		}

		/// <summary>
		/// The format of that name; otherwise the default format, or the first format when the default is not embedded.
		/// </summary>
		public static CitationFormat GetFormatOrDefault(string formatName)
		{
			var formats = CitationFormats;
			CitationFormat format;
			if (formatName != null && formats.TryGetValue(formatName, out format))
				return format;
			if (formats.TryGetValue(DefaultFormatName, out format))
				return format;
			return formats.Values.FirstOrDefault();
		}

		static readonly CslCitationFormatManager s_formatManager = new CslCitationFormatManager();
	}
}
