namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Renders dates for the Date data type in the EnglishUS culture.
    /// </summary>
    internal class DatePeriodRendererEnUs : DatePeriodRenderer
    {
        public DatePeriodRendererEnUs(DatePeriod period, DateDataTypeCultureInfo dateCultureInfo, DataTypeRenderStyle style, DateYearQualifierRenderStyle yearQualifierStyle,
            DatePeriodOrdinalRenderStyle ordinalRenderStyle, DateDataType dataType)
            : base(period, dateCultureInfo, style, yearQualifierStyle, ordinalRenderStyle, dataType)
        {
        }

        /// <summary>
        /// The suffix row is chosen by title key "1", "2", "3" or "4". The teens check comes first,
        /// so 11, 12 and 13 use row 4 ("11th") while 21 uses row 1 ("21st").
        /// </summary>
        protected override string RenderOrdinalSuffix(int ordinal, DateDataTypeCultureGender gender)
        {
            // ordinal suffixes are always the same for all genders for this culture
            var teens = ordinal % 100 / 10;
            var tensAndOnes = ordinal % 10;
            string titlePart;
            if (teens == 1)
            {
                titlePart = "4";
            }
            else if (tensAndOnes == 1)
            {
                titlePart = "1";
            }
            else if (tensAndOnes == 2)
            {
                titlePart = "2";
            }
            else if (tensAndOnes == 3)
            {
                titlePart = "3";
            }
            else
            {
                titlePart = "4";
            }

            // The title table maps the row key to the suffix text for this style.
            return DateCultureInfo.TitleTables.RenderValue(titlePart, "ordinalSuffix", Style, DateCultureInfo, DataType);
        }

        protected override DateDataTypeCultureGender GetGenderForBasePrecisionLength(long basePrecisionLength)
        {
            return DateDataTypeCultureGender.None; // this culture does not have grammatical genders
        }

        protected override DateDataTypeCultureGender GetGenderForMultiplier(DatePeriodPointMultiplier multiplier)
        {
            return DateDataTypeCultureGender.None; // this culture does not have grammatical genders
        }
    }
}
