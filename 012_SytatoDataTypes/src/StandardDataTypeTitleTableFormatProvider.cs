using System;
using System.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes
{
    internal sealed class StandardDataTypeTitleTableFormatProvider : FormatProviderBase
    {
        private readonly DataTypeRenderStyle m_style;
        private readonly StandardDataTypeCultureInfo m_oci;

        public StandardDataTypeTitleTableFormatProvider(DataTypeRenderStyle style, StandardDataTypeCultureInfo oci, IFormatProvider fpFallback)
            : base(fpFallback)
        {
            m_style = style;
            m_oci = oci;
        }

        protected override string FormatCore(string format, object arg)
        {
            // Without title tables, or for a placeholder that names no table ("{1}"), nothing can be looked up, so null
            // is returned and the value falls through to the next provider.
            if (m_oci.TitleTables == null || format == null)
            {
                return null;
            }

            // The format string names the title table; an int argument is looked up by its
            // invariant digits, e.g. 12 as "12".
            string strValue = arg as string;
            if (strValue == null && arg is int)
            {
                strValue = ((int)arg).ToString(CultureInfo.InvariantCulture);
            }
            // RenderValue returns null for an unknown table and "???" for a title missing from a
            // known one.
            return m_oci.TitleTables.RenderValue(strValue, format, m_style);
        }
    }
}
