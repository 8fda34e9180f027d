namespace Sytato.DataTypes
{
    using System;
    using Sytato.DataTypes.Bible;
    using Sytato.Globalization;
    using Sytato.Utility;

    /// <summary>
    /// Provides custom formatting of <see cref="BibleReference"/> objects.
    /// </summary>
    internal sealed class ApparatusDataTypeBibleReferenceFormatProvider : FormatProviderBase
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ApparatusDataTypeBibleReferenceFormatProvider"/> class.
        /// </summary>
        /// <param name="style">The render style.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="fpFallback">The fallback <see cref="IFormatProvider"/>.</param>
        public ApparatusDataTypeBibleReferenceFormatProvider(DataTypeRenderStyle style, Culture culture, IFormatProvider fpFallback)
            : base(fpFallback)
        {
            // Kept so the embedded Bible reference renders with the same culture and style as the
            // apparatus reference around it.
            m_style = style;
            m_culture = culture;
        }
        #endregion

        #region Fields
        private readonly DataTypeRenderStyle m_style;
        private readonly Culture m_culture;
        #endregion

        #region Methods
        /// <summary>
        /// Formats the specified argument.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="arg">The argument.</param>
        /// <returns>A <c>string</c> representing the argument.</returns>
        protected override string FormatCore(string format, object arg)
        {
            // Only the "bible" format is handled here. Other formats, and arguments that are not a
            // BibleReference, yield null.
            if (format != "bible")
            {
                return null;
            }

            var reference = arg as BibleReference;
            if (reference != null)
            {
                return reference.DataType.GetFormatInfo(m_culture).RenderReference(reference, m_style);
            }

            return null;
        }
        #endregion
    }
}
