/*
 * Chooses culture-specific date grammar and rendering by language code, with Spanish, German and
 * an English fallback. The abstract base holds the culture, the owning date type and the named
 * presentation templates. Each subclass supplies its own ANTLR lexer, parser and period renderer.
 * The RenderPeriod overloads fill in default year-qualifier and ordinal styles from the render
 * style and call the abstract CreateRenderer.
 */
using System.Collections.ObjectModel;

using Antlr.Runtime;

using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Core;
using Sytato.Globalization;

namespace Sytato.DataTypes.Date
{
    internal abstract class DateDataTypeCultureInfo : StandardDataTypeCultureInfo
    {
        public DateDataType DataType { get; }

        /// <summary>
        /// Filled in by DateDataType.ReadCustomCultureInfo with a read-only table; it is null until
        /// that assignment.
        /// </summary>
        public ReadOnlyDictionary<string, DatePeriodPresentation> Presentations;

        /// <summary>
        /// The language match uses string equality, so it is exact and case-sensitive. Any other
        /// value, including an empty one, gets the English culture info.
        /// </summary>
        public static DateDataTypeCultureInfo Create(Culture culture, DateDataType dataType)
        {
            if (culture.LanguageName.Language == "es")
                return new DateDataTypeCultureInfoEs(culture, dataType);
            else if (culture.LanguageName.Language == "de")
                return new DateDataTypeCultureInfoDe(culture, dataType);
            else
            {
                //Default to English for other languages
                return new DateDataTypeCultureInfoEnUs(culture, dataType);
            }
        }

        protected DateDataTypeCultureInfo(Culture culture, DateDataType dataType)
        {
            Culture = culture;
            DataType = dataType;
        }

        public abstract DateReferenceGrammarLexerBase CreateLexer(ICharStream stream);
        public abstract DateReferenceGrammarParserBase CreateParser(ITokenStream input);
        /// <summary>
        /// In this and the next two overloads, any style not given is derived from the render style
        /// through DatePeriodRenderer, and the work goes to the abstract CreateRenderer.
        /// </summary>
        public string RenderPeriod(DatePeriod period, DataTypeRenderStyle style,
            DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return CreateRenderer(period, style, yearQualifierStyle, ordinalRenderStyle).Render();
        }
        public string RenderPeriod(DatePeriod period, DataTypeRenderStyle style,
            DateYearQualifierRenderStyle yearQualifierStyle)
        {
            return CreateRenderer(period, style, yearQualifierStyle,
                DatePeriodRenderer.GetOrdinalRenderStyle(style)).Render();
        }
        public string RenderPeriod(DatePeriod period, DataTypeRenderStyle style)
        {
            return CreateRenderer(period, style).Render();
        }
        /// <summary>
        /// Lets callers build a renderer with both extra styles derived from the render style,
        /// without rendering at once.
        /// </summary>
        public DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style)
        {
            return CreateRenderer(period, style, DatePeriodRenderer.GetYearQualifierStyle(style),
                DatePeriodRenderer.GetOrdinalRenderStyle(style));
        }
        public abstract DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style,
            DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle);
    }

    internal sealed class DateDataTypeCultureInfoEnUs : DateDataTypeCultureInfo
    {
        public DateDataTypeCultureInfoEnUs(Culture culture, DateDataType dataType) : base(culture, dataType)
        {
        }

        public override DateReferenceGrammarLexerBase CreateLexer(ICharStream stream)
        {
            return new DateReferenceGrammarEnUsLexer(stream);
        }

        public override DateReferenceGrammarParserBase CreateParser(ITokenStream input)
        {
            return new DateReferenceGrammarEnUsParser(input);
        }

        public override DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style,
            DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return new DatePeriodRendererEnUs(period, this, style, yearQualifierStyle, ordinalRenderStyle, DataType);
        }

    }

    internal sealed class DateDataTypeCultureInfoDe : DateDataTypeCultureInfo
    {
        public DateDataTypeCultureInfoDe(Culture culture, DateDataType dataType) : base(culture, dataType)
        {
        }

        public override DateReferenceGrammarLexerBase CreateLexer(ICharStream stream)
        {
            return new DateReferenceGrammarDeDeLexer(stream);
        }

        public override DateReferenceGrammarParserBase CreateParser(ITokenStream input)
        {
            // The German parser receives the culture's format culture info. The English parser is
            // created without one.
            return new DateReferenceGrammarDeDeParser(input) {CultureInfo = Culture.FormatCultureInfo};
        }

        public override DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style,
            DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return new DatePeriodRendererDeDe(period, this, style, yearQualifierStyle, ordinalRenderStyle, DataType);
        }

    }
    internal sealed class DateDataTypeCultureInfoEs : DateDataTypeCultureInfo
    {
        public DateDataTypeCultureInfoEs(Culture culture, DateDataType dataType)
            : base(culture, dataType)
        {
        }

        public override DateReferenceGrammarLexerBase CreateLexer(ICharStream stream)
        {
            return new DateReferenceGrammarEsLexer(stream);
        }

        public override DateReferenceGrammarParserBase CreateParser(ITokenStream input)
        {
            // As with German, the Spanish parser receives the culture's format culture info.
            return new DateReferenceGrammarEsParser(input) { CultureInfo = Culture.FormatCultureInfo };
        }

        public override DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style,
            DateYearQualifierRenderStyle yearQualifierStyle, DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return new DatePeriodRendererEs(period, this, style, yearQualifierStyle, ordinalRenderStyle, DataType);
        }

    }

    /// <summary>
    /// Passes the date type, culture and culture info to the standard format-info base, and keeps a
    /// reference to the date type.
    /// </summary>
    public class DateDataTypeFormatInfo : StandardDataTypeFormatInfo<DateReference>
    {
        private readonly DateDataType m_dateDataType;
        public DateDataTypeFormatInfo(DateDataType dt, Sytato.Globalization.Culture culture, StandardDataTypeCultureInfo infoCulture)
            : base(dt, culture, infoCulture)
        {
            m_dateDataType = dt;
        }

    }
}
