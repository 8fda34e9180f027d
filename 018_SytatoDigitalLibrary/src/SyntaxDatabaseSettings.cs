/*
 * Holds a syntax database's settings as plain mutable properties. When converting a hit, the query
 * result code takes the first space-separated token of PreviewTextLangs as its starting language.
 * It emits PreviewTextSeparator at each sep element, but only when that separator is not empty.
 */
namespace Sytato.DigitalLibrary
{
	public class SyntaxDatabaseSettings
	{
		public string FilePath
		{
			get;
			set;
		}

		public string RasterUnit
		{
			get;
			set;
		}

		public string RasterText
		{
			get;
			set;
		}

		public string PreviewUnit
		{
			get;
			set;
		}

		public string PreviewText
		{
			get;
			set;
		}

		public string PreviewTextSeparator
		{
			get;
			set;
		}

		public string PreviewTextLangs
		{
			get;
			set;
		}

		public string PreviewTextAttributes
		{
			get;
			set;
		}

		/// <summary>
		/// Returns a shallow copy; every property is copied.
		/// </summary>
		public SyntaxDatabaseSettings Clone()
		{
			return new SyntaxDatabaseSettings
				{
					FilePath = this.FilePath,
					RasterUnit = this.RasterUnit,
					RasterText = this.RasterText,
					PreviewUnit = this.PreviewUnit,
					PreviewText = this.PreviewText,
					PreviewTextSeparator = this.PreviewTextSeparator,
					PreviewTextLangs = this.PreviewTextLangs,
					PreviewTextAttributes = this.PreviewTextAttributes
				};
		}
	}
}
