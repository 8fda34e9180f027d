/*
 * Formats BibleReference arguments for the "bible" format string, rendering them through the
 * reference's data type format info for the stored culture and render style. Any other format
 * string or argument type makes FormatCore return null.
 */
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using System;
using Sytato.Utility;
using Sytato.RichText;

namespace Sytato.DataTypes
{
    internal sealed class StandardDataTypeBibleReferenceFormatProvider : FormatProviderBase
    {
        private const string c_strFormat = "bible";
        private readonly DataTypeRenderStyle m_style;
        private readonly Culture m_culture;

        public StandardDataTypeBibleReferenceFormatProvider(DataTypeRenderStyle style, Culture culture, IFormatProvider fpFallback)
            : base(fpFallback)
        {
            m_style = style;
            m_culture = culture;
        }

        protected override string FormatCore(string format, object arg)
        {
            // The format comparison is exact and case-sensitive, so "Bible" also gives null.
            if (format != c_strFormat)
                return null;

            BibleReference reference = arg as BibleReference;
            if (reference != null)
                return reference.DataType.GetFormatInfo(m_culture).RenderReference(reference, m_style);

            return null;
        }
    }
}
