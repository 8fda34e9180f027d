/*
 * Holds three transliteration format names, one each for Hebrew, Greek and Syriac, read from XML
 * attributes during a preferences migration. TransliterationMigrationStrategy receives this data
 * and copies the formats into the current preferences.
 */
using System.Xml;

namespace Sytato.DigitalLibrary
{
	public class TransliterationMigrationData : IMigrationData
	{
		private const string c_transliterationFormatHebrewAttributeName = "CurrentHebrewTransliterationFormat";
		private const string c_transliterationFormatGreekAttributeName = "CurrentGreekTransliterationFormat";
		private const string c_transliterationFormatSyriacAttributeName = "CurrentSyriacTransliterationFormat";

		public string CurrentHebrewTransliterationFormat { get; private set; }
		public string CurrentGreekTransliterationFormat { get; private set; }
		public string CurrentSyriacTransliterationFormat { get; private set; }

		/// <summary>
		/// XmlReader.GetAttribute returns null for an absent attribute, so a missing format leaves
		/// its property null. The reader must already be on the element that carries the
		/// attributes, and this method does not move it.
		/// </summary>
		public void LoadFromXml(System.Xml.XmlReader reader)
		{
			CurrentHebrewTransliterationFormat = reader.GetAttribute(c_transliterationFormatHebrewAttributeName);
			CurrentGreekTransliterationFormat = reader.GetAttribute(c_transliterationFormatGreekAttributeName);
			CurrentSyriacTransliterationFormat = reader.GetAttribute(c_transliterationFormatSyriacAttributeName);
		}
	}
}
