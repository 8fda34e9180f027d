namespace Sytato.Utility.Numerals
{
    /// <summary>
    /// Chinese numerals such as 三百二十 (320) or 十二 (12), up to 9999 万 9999. A bare 十, 百 or 千 counts as one of it.
    /// </summary>
    public static class ChineseNumerals
    {
        /// <summary>
        /// Returns null for blank text or text that is not a well-formed numeral.
        /// </summary>
        public static int? ToInteger( string str )
        {
            if ( StringUtility.IsNullOrWhiteSpace( str ) )
                return null;
            str = str.Trim();

            int nWan = str.IndexOf( '万' );
            if ( nWan == -1 )
                return ToIntegerBelow10000( str );

            int? nHigh = nWan == 0 ? 1 : ToIntegerBelow10000( str.Substring( 0, nWan ) );
            int? nLow = nWan == str.Length - 1 ? 0 : ToIntegerBelow10000( str.Substring( nWan + 1 ) );
            return nHigh.HasValue && nLow.HasValue ? nHigh.Value * 10000 + nLow.Value : default(int?);
        }

        private static int? ToIntegerBelow10000( string str )
        {
            int nResult = 0;
            int? nDigit = null;
            int nLastUnit = 10000;
            foreach ( char ch in str )
            {
                int? nValue = GetDigit( ch );
                if ( nValue.HasValue )
                {
                    if ( nDigit.HasValue && nValue.Value != 0 && nDigit.Value != 0 )
                        return null; // two digits in a row
                    nDigit = nValue;
                    continue;
                }

                int nUnit = GetUnit( ch );
                if ( nUnit == 0 || nUnit >= nLastUnit )
                    return null;
                nResult += (nDigit ?? 1) * nUnit;
                nDigit = null;
                nLastUnit = nUnit;
            }
            // a digit right after 百 or 千 counts in the next lower unit: 百三 is 130 (103 is 一百零三)
            if ( nDigit.HasValue && nLastUnit >= 100 && str.Length > 1 && GetUnit( str[str.Length - 2] ) == nLastUnit )
                return nResult + nDigit.Value * nLastUnit / 10;
            return nResult + (nDigit ?? 0);
        }

        private static int? GetDigit( char ch )
        {
            int nIndex = "零一二三四五六七八九".IndexOf( ch );
            if ( nIndex != -1 )
                return nIndex;
            switch ( ch )
            {
            case '〇': return 0;
            case '两': case '兩': return 2;
            default: return null;
            }
        }

        private static int GetUnit( char ch )
        {
            switch ( ch )
            {
            case '十': return 10;
            case '百': return 100;
            case '千': return 1000;
            default: return 0;
            }
        }
    }
}
