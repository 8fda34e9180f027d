namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// How to transliterate Hebrew.
	/// </summary>
	public enum HebrewTransliterationFormat
	{
        /// <summary>
        /// Scientific transliteration.
        /// </summary>
        Scientific,

        /// <summary>
        /// Society of Biblical Literature transliteration (with ayin/aleph).
        /// </summary>
        SBLAcademic,

        /// <summary>
        /// Society of Biblical Literature transliteration (spirantized)
        /// </summary>
        SBLAcademicWithSpirantization,

        /// <summary>
        /// Society of Biblical Literature transliteration (without ayin/aleph).
        /// </summary>
        SBLGeneral,

        /// <summary>
        /// A variation of SBL Academic that doesn't dump ayin and aleph
        /// (which are included as apostrophes at the end of the syllable)
        /// </summary>
        SBLGeneralWithGlottalStops,

		/// <summary>
		/// Simplified (english) transliteration
		/// </summary>
		Simplified
	}

	/// <summary>
	/// Options for the Hebrew transliteration
	/// </summary>
	public enum HebrewTransliterationOption
	{
		/// <summary>
		/// Transliteration with balanced circumflex vs. macron (inside the 3 Books)
		/// </summary>
		InsideThreeBooks,

		/// <summary>
		/// Transliteration with all macron
		/// </summary>
		Normal
	}
}
