/*
 * Supplies the culture-dependent parts of date handling. An abstract culture info hands out a
 * language-specific lexer, parser and period renderer. Its RenderPeriod overloads derive any
 * missing year-qualifier and ordinal styles from the render style, then build a renderer and
 * render. Create picks the Spanish variant only for the language code es and the English (US)
 * variant for every other language.
 */
#region Using directives
using System.Collections.ObjectModel;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Sytato.Globalization;
using Sytato.Utility;
#endregion

namespace Sytato.DataTypes.Date
{
    internal abstract class DateDataTypeCultureInfo : StandardDataTypeCultureInfo
    {
        #region Instance variables

        /// <summary>
        /// Named period presentations, filled in by DateDataType.ReadCustomCultureInfo from the
        /// culture XML; the field stays null until then.
        /// </summary>
        public ReadOnlyDictionary<string, DatePeriodPresentation> Presentations;

        #endregion

        #region Instance methods (public)

        /// <summary>
        /// Overridden per language. DateDataType uses the lexer and parser for parsing and
        /// detection, and the RenderPeriod overloads use the renderer.
        /// </summary>
        public abstract DateReferenceGrammarLexerBase CreateLexer(ICharStream stream);
        public abstract DateReferenceGrammarParserBase CreateParser(ITokenStream input);
        public abstract DatePeriodRenderer CreateRenderer(DatePeriod period,
                                                          DataTypeRenderStyle style,
                                                          DateYearQualifierRenderStyle yearQualifierStyle,
                                                          DatePeriodOrdinalRenderStyle ordinalRenderStyle);

        #endregion

        #region Class methods (public)

        public static DateDataTypeCultureInfo Create(Culture culture)
        {
            if (culture.LanguageName.Language == "es")
            {
                return new DateDataTypeCultureInfoEs (culture);
            }
            return new DateDataTypeCultureInfoEnUs (culture);
        }

        #endregion
        
        #region Constructor (protected)

        /// <summary>
        /// Stores the culture in the base class's public Culture field; the Spanish parser later
        /// reads its FormatCultureInfo.
        /// </summary>
        protected DateDataTypeCultureInfo(Culture culture)
        {
            Culture = culture;
        }

        #endregion

        #region Instance methods (public)

        public string RenderPeriod(DatePeriod period,
                                   DataTypeRenderStyle style,
                                   DateYearQualifierRenderStyle yearQualifierStyle,
                                   DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return CreateRenderer(period, style, yearQualifierStyle, ordinalRenderStyle).Render();
        }

        /// <summary>
        /// The caller supplies the year-qualifier style, and the ordinal style is derived from the
        /// render style.
        /// </summary>
        public string RenderPeriod(DatePeriod period,
                                   DataTypeRenderStyle style,
                                   DateYearQualifierRenderStyle yearQualifierStyle)
        {
            return CreateRenderer(period, style, yearQualifierStyle, DatePeriodRenderer.GetOrdinalRenderStyle(style)).Render();
        }

        public string RenderPeriod(DatePeriod period,
                                   DataTypeRenderStyle style)
        {
            return CreateRenderer(period, style).Render();
        }

        /// <summary>
        /// Derives both the year-qualifier and ordinal styles from the render style, then calls the
        /// language-specific four-argument factory.
        /// </summary>
        public DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style)
        {
            return CreateRenderer(period, style, DatePeriodRenderer.GetYearQualifierStyle(style),
                                  DatePeriodRenderer.GetOrdinalRenderStyle(style));
        }

        #endregion
    }

    internal sealed class DateDataTypeCultureInfoEnUs : DateDataTypeCultureInfo
    {
        public DateDataTypeCultureInfoEnUs(Culture culture) : base(culture)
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
                                                          DateYearQualifierRenderStyle yearQualifierStyle,
                                                          DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return new DatePeriodRendererEnUs(period, this, style, yearQualifierStyle, ordinalRenderStyle);
        }
    }

    internal sealed class DateDataTypeCultureInfoEs : DateDataTypeCultureInfo
    {
        public DateDataTypeCultureInfoEs(Culture culture)
            : base(culture)
        {

        }

        public override DateReferenceGrammarLexerBase CreateLexer(ICharStream stream)
        {
            return new DateReferenceGrammarEsLexer(stream);
        }

        public override DateReferenceGrammarParserBase CreateParser(ITokenStream input)
        {
            // Only the Spanish parser receives the culture's format culture info, set in an object
            // initializer right after construction.
            return new DateReferenceGrammarEsParser(input) { CultureInfo = Culture.FormatCultureInfo };
        }

        public override DatePeriodRenderer CreateRenderer(DatePeriod period, DataTypeRenderStyle style,
                                                          DateYearQualifierRenderStyle yearQualifierStyle,
                                                          DatePeriodOrdinalRenderStyle ordinalRenderStyle)
        {
            return new DatePeriodRendererEs(period, this, style, yearQualifierStyle, ordinalRenderStyle);
        }
    }
}
