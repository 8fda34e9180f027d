namespace Sytato.Utility.Numerals
{
    /// <summary>
    /// Native Korean numerals from 하나 (1) to 아흔아홉 (99): an optional tens word followed by an optional ones word,
    /// in the plain (셋) or the counting form (세).
    /// </summary>
    public static class NativeKoreanNumerals
    {
        /// <summary>
        /// Returns null for blank text or text that is not a numeral. Example: 스물셋 is 23.
        /// </summary>
        public static int? ToInteger( string str )
        {
            if ( StringUtility.IsNullOrWhiteSpace( str ) )
                return null;
            str = str.Trim();

            int nTens = 0;
            for ( int i = s_astrTens.Length - 1; i >= 0; i-- )
            {
                if ( str.StartsWith( s_astrTens[i], System.StringComparison.Ordinal ) )
                {
                    nTens = s_anTens[i];
                    str = str.Substring( s_astrTens[i].Length );
                    break;
                }
            }
            if ( str.Length == 0 )
                return nTens == 0 ? default(int?) : nTens;

            for ( int i = 0; i < s_astrOnes.Length; i++ )
            {
                if ( str == s_astrOnes[i] )
                    return nTens + s_anOnes[i];
            }
            return null;
        }

        private static readonly string[] s_astrTens = { "열", "스물", "스무", "서른", "마흔", "쉰", "예순", "일흔", "여든", "아흔" };
        private static readonly int[] s_anTens = { 10, 20, 20, 30, 40, 50, 60, 70, 80, 90 };
        private static readonly string[] s_astrOnes = { "하나", "한", "둘", "두", "셋", "세", "석", "넷", "네", "넉", "다섯", "여섯", "일곱", "여덟", "아홉" };
        private static readonly int[] s_anOnes = { 1, 1, 2, 2, 3, 3, 3, 4, 4, 4, 5, 6, 7, 8, 9 };
    }
}
