using System.Collections.Generic;
using System.Xml.Serialization;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Dictionary class for holding titleTables.
	/// </summary>
	public sealed class TitleTableDictionary : SortedList<string, StandardDataTypeTitles[]>
	{
		private static readonly Logger Log = LogManager.GetLogger("TitleTableDictionary");

		/// <summary>
		/// Renders a value using the specified title table and using the specified render style.
		/// </summary>
		/// <param name="strValue">The value to be rendered.</param>
		/// <param name="strTable">The title table to use to render the value.</param>
		/// <param name="style">The style to render.</param>
		/// <returns>The rendered value based on the specified data and parameters.</returns>
		public string RenderValue(string strValue, string strTable, DataTypeRenderStyle style)
		{
			// A missing table returns null, while a missing title in an existing table logs and
			// returns the "???" placeholder, so callers can tell the two apart.
			StandardDataTypeTitles[] arrayTitles = GetTitlesFromTable(strTable);
			if (arrayTitles == null)
			{
				return null;
			}

			StandardDataTypeTitle sesTitle = GetTitleFromTitles(arrayTitles, strValue, style);
			if (sesTitle == null)
			{
				// Title missing: log a message and return a placeholder
				Log.Error("Title '" + strValue + "' missing from title table '" + strTable + "'");
				return "???";
			}

			return sesTitle.Text;
		}

		/// <summary>
		/// Renders a value.
		/// </summary>
		/// <param name="strValue">The string value to render.</param>
		/// <param name="strTable">The title table to use to render the value.</param>
		/// <param name="style">The style to render.</param>
		/// <returns>The rendered value based on the specified parameters.</returns>
		public string RenderValueOrNull(string strValue, string strTable, DataTypeRenderStyle style)
		{
			// Same lookup as RenderValue, but a missing title returns null with nothing logged.
			StandardDataTypeTitles[] arrayTitles = GetTitlesFromTable(strTable);
			if (arrayTitles == null)
			{
				return null;
			}

			StandardDataTypeTitle sesTitle = GetTitleFromTitles(arrayTitles, strValue, style);
			if (sesTitle != null)
			{
				return sesTitle.Text;
			}

			return null;
		}

		private StandardDataTypeTitles[] GetTitlesFromTable(string strTable)
		{
			StandardDataTypeTitles[] arrayTitles;
			if (!this.TryGetValue(strTable, out arrayTitles))
			{
				return null;
			}

			return arrayTitles;
		}

		private static StandardDataTypeTitle GetTitleFromTitles(IEnumerable<StandardDataTypeTitles> arrayTitles, string strValue, DataTypeRenderStyle style)
		{
			StandardDataTypeTitle sesTitle = null;
			// Entries are scanned in order and the first whose Value is null or equal to strValue
			// is used, so a null-Value entry shadows every entry after it.
			foreach (StandardDataTypeTitles sesTitles in arrayTitles)
			{
				// Find the matching value
				if (sesTitles.Value == null || sesTitles.Value == strValue)
				{
					foreach (StandardDataTypeTitle ses in sesTitles.Titles)
					{
						// Each title is kept as it is visited, so when none has Style 0 or covers
						// every requested style flag, the last title of the entry is returned.
						sesTitle = ses;

						// The first title or a title that supports the specified style.
						if (ses.Style == 0 || (ses.Style & style) == style)
						{
							// Use this title.
							break;
						}
					}

					// An entry whose Titles array is empty fails this check.
					Verify.IsNotNull(sesTitle);

					break;
				}
			}

			return sesTitle;
		}
	}
}
