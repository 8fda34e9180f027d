/*
 * Date format info that adds rendering with a caller-chosen year-qualifier style. RenderReference
 * forwards to the owning DateDataType's internal rendering overload with the culture info cast to
 * DateDataTypeCultureInfo. The three-argument overload passes a null context.
 */
#region Using directives
using Antlr.Runtime.Tree;
using Sytato.Globalization;
#endregion

namespace Sytato.DataTypes.Date
{
    public class DateDataTypeFormatInfo : StandardDataTypeFormatInfo<DateReference>
    {
        #region Instance variables

        private readonly DateDataType m_dateDataType;

        #endregion
        
        #region Constructor

        public DateDataTypeFormatInfo(DateDataType dt, Culture culture, StandardDataTypeCultureInfo infoCulture)
            : base(dt, culture, infoCulture)
        {
            // Kept as DateDataType so the internal overload with a year-qualifier style can be
            // called.
            m_dateDataType = dt;
        }

        #endregion

        #region Instance methods (public)

        public string RenderReference(DateReference reference,
                                      DataTypeRenderStyle style,
                                      DateYearQualifierRenderStyle yearQualifierStyle)
        {
            return RenderReference(reference, style, yearQualifierStyle, null);
        }

        public string RenderReference(DateReference reference,
                                      DataTypeRenderStyle style,
                                      DateYearQualifierRenderStyle yearQualifierStyle,
                                      object context)
        {
            // The cast requires this format info's CultureInfo to be a DateDataTypeCultureInfo.
            return m_dateDataType.RenderStandardReferenceCore(reference, (DateDataTypeCultureInfo) CultureInfo, style,
                                                              yearQualifierStyle, context);
        }

        #endregion
    }
}
