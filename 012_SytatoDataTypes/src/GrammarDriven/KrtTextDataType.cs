/*
 * Defines a grammar-driven data type whose references are a title looked up from a title table, or
 * a bare number, optionally followed by a dash and an ending, with more ranges chained by comma or
 * semicolon separators. GenerateGrammar builds named productions in one dictionary and creates
 * nonterminals on first mention, so rules can refer to names defined later. Create constructs an
 * instance and runs Initialize on it. The parse type decides whether list chaining is allowed and
 * may remove the bare-number parse rule.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
   /// <summary>
   /// Data type whose grammar has a single numeric level, reported under the field names given by
   /// the hierarchy properties.
   /// </summary>
   public sealed class KrtTextDataType : GrammarDrivenDataTypeBase
   {
      public KrtTextDataType(string strName) : base(strName) { }
      /// <summary>
      /// One-level hierarchy; index 0 names the field that start-level1 tags its number with, and
      /// EndHierarchy does the same for end-level1.
      /// </summary>
      protected override string[] StartHierarchy
      {
         get { return new[] { "start-field1" }; }
      }

      protected override string[] EndHierarchy
      {
         get { return new[] { "end-field1" }; }
      }

      /// <summary>
      /// Initialize runs before the instance is returned.
      /// </summary>
      public static DataType Create(DataTypeManager dtm, string strName)
      {
         var result = new KrtTextDataType(strName);
         result.Initialize();
         return result;
      }

      /// <summary>
      /// Names resolve through the dictionary, so a rule can use a name before that name's
      /// productions are added.
      /// </summary>
      protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
      {
         var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

         // Returns the stored element for a name, or stores and returns a new NonTerminal of that
         // name, which is how level1-ending can be referenced before it is defined.
         Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
            dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
         // The as cast yields null for elements that are not NonTerminal; here it is only applied
         // to names first created through fnGetElement.
         Func<string, NonTerminal<string, GrammarParsingResult>> nonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

         // Base elements go in with Add before any fnGetElement call for the same key, because a
         // placeholder created first would make Add throw on the duplicate key.
         dictElements.Add("ws", Whitespace);
         dictElements.Add("upper-roman", UpperRomanNumber);
         dictElements.Add("lower-roman", LowerRomanNumber);
         dictElements.Add("arabic", ArabicNumber);
         dictElements.Add("upper-letter", UpperLetterNumber);
         dictElements.Add("lower-letter", LowerLetterNumber);
         dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
           .With(longArabic =>
                 {
                    // Joins the three matched texts into Original and combines the numbers: for
                    // "12,345" the result is 12 * 1000 + 345 = 12345.
                    longArabic.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                                                                                   {
                                                                                                      NumberStyle = NumberStyle.Arabic,
                                                                                                      NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                                                                                                   },
                                                              new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                                                                                         str => Regex.IsMatch(str, "[0-9]{1,2}")),
                                                              MatchString(",", culture, parseType),
                                                              new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
                                                                                                         str => Regex.IsMatch(str, "[0-9]{3}"))));
                 }));

         // Title alternatives come from the "datatype-name" entry with the "name" column, for this
         // culture and parse type.
         dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
         // A dash is any Unicode dash-punctuation character with optional whitespace on each side;
         // missing whitespace gives an empty result.
         var rule = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                     MatchRegex(@"\p{Pd}"),
                                     fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
         nonTerminal("dash").AddProduction(rule);
         rule = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(".", culture, parseType),
                                 fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
         nonTerminal("period").AddProduction(rule);
         // The list separators allow optional whitespace before the mark but require ws after it.
         rule = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(";", culture, parseType),
                                 fnGetElement("ws"));
         nonTerminal("semicolon-ws").AddProduction(rule);
         rule = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                 MatchString(",", culture, parseType),
                                 fnGetElement("ws"));
         nonTerminal("comma-ws").AddProduction(rule);
         // The same arabic element serves both ends; only the field tag from the hierarchy
         // differs.
         rule = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(StartHierarchy[0])));
         nonTerminal("start-level1").AddProduction(rule);
         rule = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(EndHierarchy[0])));
         nonTerminal("end-level1").AddProduction(rule);
         rule = CreateProduction(fnGetElement("datatype-name"));
         nonTerminal("title").AddProduction(rule);
         rule = CreateProduction(fnGetElement("comma-ws"));
         nonTerminal("list-sep").AddProduction(rule);
         rule = CreateProduction(fnGetElement("semicolon-ws"));
         nonTerminal("list-sep").AddProduction(rule);
         rule = CreateProduction(fnGetElement("ws"));
         nonTerminal("title-level1-sep").AddProduction(rule);
         // An ending or a range may be a bare number or may start with a title, which lets a range
         // run from one title to another.
         rule = CreateProduction(fnGetElement("level1-ending"));
         nonTerminal("anchored-ending").AddProduction(rule);
         rule = CreateProduction(fnGetElement("title-ending"));
         nonTerminal("anchored-ending").AddProduction(rule);
         rule = CreateProduction(fnGetElement("level1-range"));
         nonTerminal("anchored-range").AddProduction(rule);
         rule = CreateProduction(fnGetElement("title-range"));
         nonTerminal("anchored-range").AddProduction(rule);

         // Except in static parsing, an ending may continue as a list: the end number, a
         // separator, then another anchored range marked as the next item. ValidateSequence runs
         // before and after the chaining. Static parsing keeps only the single end number.
         if (parseType != ParseType.Static)
         {
            rule = CreateProduction(fnGetElement("end-level1")
                                       .Validate(ValidateSequence)
                                       .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                                       .FollowedBy(GrammarParsingResult.Combine,
                                                   fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                                       .Validate(ValidateSequence));
            nonTerminal("level1-ending-asc").AddProduction(rule);
         }

         rule = CreateProduction(fnGetElement("end-level1"));
         nonTerminal("level1-ending-asc").AddProduction(rule);
         rule = CreateProduction(fnGetElement("level1-ending-asc"));
         nonTerminal("level1-ending").AddProduction(rule);
         if (parseType != ParseType.Static)
         {
            // The same list chaining applies to a start number; anchored-range leads back here
            // through level1-range, so lists can be of any length.
            rule = CreateProduction(fnGetElement("start-level1")
                                       .Validate(ValidateSequence)
                                       .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                                       .FollowedBy(GrammarParsingResult.Combine,
                                                   fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                                       .Validate(ValidateSequence));
            nonTerminal("level1-asc").AddProduction(rule);
         }

         // Plain form: a start number with an optional dash and ending, such as "3", "3 – 7", or
         // "3 – Name 7", where the ending carries its own title.
         rule = CreateProduction(fnGetElement("start-level1"),
                                 fnGetElement("dash")
                                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending"))
                                    .AsOptional(GrammarParsingResult.Empty));
         nonTerminal("level1-asc").AddProduction(rule);
         rule = CreateProduction(fnGetElement("level1-asc").Validate(ValidateRange).Validate(ValidateRange));
         nonTerminal("level1-range").AddProduction(rule);
         // A titled ending is a title, whitespace, then an ending number or ending list.
         rule = CreateProduction(fnGetElement("title"), fnGetElement("title-level1-sep"), fnGetElement("level1-ending-asc"));
         nonTerminal("title-ending").AddProduction(rule);
         // ValidateRange runs on the title alone and again on the combined title, separator and
         // level range.
         rule = CreateProduction(fnGetElement("title")
                                    .Validate(ValidateRange)
                                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-sep"))
                                    .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc"))
                                    .Validate(ValidateRange));
         nonTerminal("title-range").AddProduction(rule);
         // Detection accepts only titled ranges, so a bare number is not detected.
         rule = CreateProduction(fnGetElement("title-range"));
         nonTerminal("detect").AddProduction(rule);
         // This overload can return null depending on the parse type; then parse has no
         // bare-number alternative and only titled ranges parse.
         rule = CreateProduction(parseType, 60, 60, null, fnGetElement("level1-range"));
         if (rule != null) { nonTerminal("parse").AddProduction(rule); }

         rule = CreateProduction(fnGetElement("title-range"));
         nonTerminal("parse").AddProduction(rule);
         rule = CreateProduction(fnGetElement("anchored-range"));
         nonTerminal("parse-level1").AddProduction(rule);
         rule = CreateProduction(fnGetElement("level1-range"));
         nonTerminal("parse-level1").AddProduction(rule);
         // parse-none and parse-data-type add no rules of their own; each forwards to the next
         // name, ending at parse.
         rule = CreateProduction(fnGetElement("parse"));
         nonTerminal("parse-none").AddProduction(rule);
         rule = CreateProduction(fnGetElement("parse-none"));
         nonTerminal("parse-data-type").AddProduction(rule);

         // The dictionary also holds the placeholders created on demand, each now holding its
         // productions.
         return dictElements;
      }
   }
}
