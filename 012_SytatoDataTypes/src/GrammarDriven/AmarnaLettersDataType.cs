/*
 * Builds and serves a grammar-driven reference type whose references are numbers in five fields,
 * written in two forms. The full form is field1.field2.field3.field4:field5, and the short form is
 * field1:field5, where the call passes the value 1 for the three middle fields. GenerateGrammar
 * assembles a dictionary of named non-terminals from separators, field leaves, single references,
 * ranges joined by a dash, and, outside Strict parsing, semicolon-separated lists whose next item
 * is parsed by endlev1 or endlev5 depending on how deep the previous item went. The class supplies
 * the hierarchy field names and overrides two rendering hooks. PointToStringData writes a point
 * back as text the grammar can read again, and DeterminePointRenderCase adds a "mid" suffix to the
 * base render case when the three middle fields are all 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Sealed data type that fills in the grammar and rendering hooks of GrammarDrivenDataTypeBase;
    /// each instance carries only the name given to the base constructor.
    /// </summary>
    public sealed class AmarnaLettersDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// Passes the name straight to the base class; the grammar is not built here, so instances
        /// should come from Create, which also calls Initialize.
        /// </summary>
        public AmarnaLettersDataType(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Ordered names of the five start fields, from outermost to innermost; they must match the
        /// field names the grammar tags onto parsed numbers through AsField.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                // A new array is returned on every read, so a caller that changes the array does
                // not affect later reads.
                return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
            }
        }

        /// <summary>
        /// Ordered names of the five end fields of a range, laid out in parallel with
        /// StartHierarchy so that index i on each side refers to the same level.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                // Same order as StartHierarchy: end-field1 is the outermost level and end-field5
                // the innermost.
                return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
            }
        }

        /// <summary>
        /// Factory that returns a ready instance; the manager argument is not read by this body.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            AmarnaLettersDataType dt = new AmarnaLettersDataType(strName);
            // Initialize is run before the object is handed out, so callers never receive an
            // instance whose base setup has not been done.
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// Returns every grammar element keyed by name, including the entry-point rules at the end.
        /// The rules refer to one another by name through fnGetElement, so a rule can be used
        /// before its own productions are added, and recursion (endlev1 inside endlev1) just reuses
        /// the same object. Whole blocks are skipped when parseType is Strict, so the grammar
        /// differs by parse type.
        /// </summary>
        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            // Single registry for all elements; every name used below resolves to exactly one
            // object in here.
            var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Returns the element already registered under the name, or creates an empty
            // NonTerminal with that name through GetOrAddValue, so forward references all share
            // one object that later AddProduction calls fill in.
            var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>(str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)));
            // Same lookup, cast with as; for a name whose stored element is not a NonTerminal the
            // result is null, so it is only used for names that this method creates lazily.
            var fnGetNonTerm = new Func<string, NonTerminal<string, GrammarParsingResult>>(str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>);
            // Predefined elements from the base class are registered first, because Dictionary.Add
            // throws on a duplicate key and would fail if fnGetElement had already created a
            // NonTerminal under one of these names.
            dictElements.Add("ws", Whitespace);
            // The roman and letter number elements are registered by name, but every field leaf
            // below is built from "arabic" alone.
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // long-arabic has one production: a terminal tested with Regex.IsMatch against
            // [0-9]{1,2}, the comma separator, then a terminal tested against [0-9]{3}. Its value
            // is the first part times 1000 plus the third, and its Original is all parts joined;
            // for "12,345" that gives 12 * 1000 + 345 = 12345. With applies the lambda to the new
            // NonTerminal, and the result is what gets stored.
            dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue }, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) }, str => Regex.IsMatch(str, @"[0-9]{3}"))))));
            // The datatype-name element comes from the base helper ValuesFromTitleTable with these
            // table keys; it is the name that may open a reference or the end of a range below.
            dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
            // First "colon" alternative: a comma with optional whitespace before it and required
            // whitespace after it, so "3, 5" matches it but "3,5" does not.
            var production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonTerm("colon").AddProduction(production);
            // Second "colon" alternative: a period with optional whitespace on both sides. Because
            // of it, "3.5" reads as field1 3 and field5 5, and the text PointToStringData writes,
            // which uses only periods, parses back as a full reference.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("colon").AddProduction(production);
            // Third "colon" alternative: an actual colon, with optional whitespace on both sides.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("colon").AddProduction(production);
            // "period" separates the first four fields; it matches only a period, so the period
            // alternative of "colon" overlaps with it.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("period").AddProduction(production);
            // "dash" joins the start and end of a range; \p{Pd} is the Unicode dash punctuation
            // category, so hyphens and other dash characters are all accepted.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("dash").AddProduction(production);
            // First "semicolon" alternative, which separates list items: a comma followed by
            // required whitespace, the same shape as the comma form of "colon".
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws"));
            fnGetNonTerm("semicolon").AddProduction(production);
            // Second "semicolon" alternative: a real semicolon with optional whitespace on both
            // sides.
            production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("semicolon").AddProduction(production);
            // endlev1, short single reference field1:field5, with 1 passed for start-field2
            // through start-field4. This CreateProduction overload can return null, and then the
            // alternative is simply left out.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"));
            // Each result of the overload is null-checked before it is added, because
            // AddProduction is never given a null production.
            if (production != null)
                fnGetNonTerm("endlev1").AddProduction(production);
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field5")).AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("endlev1").AddProduction(production);
            // Short range field1-end1:end5, passing 1 only for end-field2 through end-field4; the
            // start side is just field1.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("endlev1").AddProduction(production);
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field5")).AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("endlev1").AddProduction(production);
            // Both sides short, f1:f5-e1:e5, so 1 is passed for all six middle fields, for example
            // "3:5-4:2".
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("endlev1").AddProduction(production);
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("endlev1").AddProduction(production);
            // Full start f1.f2.f3.f4:f5 followed by a short end e1:e5, passing 1 for the end
            // side's middle fields only.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("endlev1").AddProduction(production);
            // Full start, then an end whose e1.e2.e3.e4: group is optional before the required
            // end-field5, the same end shapes as the short-start variant above.
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"));
            fnGetNonTerm("endlev1").AddProduction(production);
            // The list alternatives that follow exist only outside Strict parsing; in Strict mode
            // endlev1 accepts one reference or range and no semicolon lists.
            if (parseType != ParseType.Strict)
            {
                // A bare field1, a semicolon, then another endlev1 item tagged with
                // GrammarParsingResult.AsNext. An item ending at field1 continues with endlev1, so
                // the next item must also start with field1, as in "3; 4".
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("semicolon"), fnGetElement("endlev1").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // An item ending in field5 continues with endlev5 rather than endlev1, so the next
                // item may give field5 alone, as in "3:5; 7".
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // The full-start item followed by a semicolon, with the continuation read by
                // endlev5 for the same reason.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // A range ending at end-field1 continues with endlev1, matching the depth its end
                // reached.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("semicolon"), fnGetElement("endlev1").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // A range ending in a short end e1:e5 continues with endlev5.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // A range with a full end e1.e2.e3.e4:e5; because the end reaches field5, the
                // continuation is endlev5.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start and short end, both with 1 passed for their middle fields, followed
                // by an endlev5 list item.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start and an end with the optional e1-to-e4 group before end-field5, then
                // an endlev5 continuation.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Full start with a short end, then an endlev5 continuation.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev1").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Full start, optional full end prefix before end-field5, then an endlev5
                // continuation; this is the deepest shape endlev1 allows before a semicolon.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev1").AddProduction(production);
            }
            // endlev1 can also be a whole new sequence, which begins with a datatype name, so a
            // list can switch back to a named reference.
            production = CreateProduction(fnGetElement("sequences"));
            fnGetNonTerm("endlev1").AddProduction(production);
            // endlev5 rules read list items after one that reached field5. This one is the short
            // single form f1:f5, identical to the endlev1 version.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"));
            if (production != null)
                fnGetNonTerm("endlev5").AddProduction(production);
            // The optional group "f1.f2.f3.f4:" comes before a required start-field5, so an item
            // here may be just a field5 number such as "7", or a complete full reference.
            production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"));
            fnGetNonTerm("endlev5").AddProduction(production);
            // Short start and short end, the same as in endlev1, with 1 passed for all six middle
            // fields.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("endlev5").AddProduction(production);
            // Short start with an end that may drop its e1-to-e4 prefix and keep only end-field5.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("endlev5").AddProduction(production);
            // Start with an optional full prefix before start-field5, then a dash and only
            // end-field5, so "7-9" is a range within field5.
            production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field5"));
            fnGetNonTerm("endlev5").AddProduction(production);
            // Start whose prefix is optional, ending in field5, then a short end e1:e5.
            production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            fnGetNonTerm("endlev5").AddProduction(production);
            // Start whose prefix is optional, then a full end e1.e2.e3.e4:e5.
            production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"));
            fnGetNonTerm("endlev5").AddProduction(production);
            // As in endlev1, the semicolon continuations of endlev5 exist only outside Strict
            // mode, and each continues with endlev5 because every item here ends in a field5.
            if (parseType != ParseType.Strict)
            {
                // A short single reference followed by another endlev5 item.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // A reference whose prefix is optional, so a bare field5, followed by a semicolon
                // and another endlev5 item, so "7; 8" chains.
                production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start, a dash and end-field5 alone, passing 1 for the start's middle
                // fields only, then another endlev5 item.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start with short end, then an endlev5 continuation.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start and full end, then an endlev5 continuation.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Optional-prefix start, dash, bare end-field5, then an endlev5 continuation.
                production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Optional-prefix start, short end, then an endlev5 continuation.
                production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev5").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Optional-prefix start with a full end, then an endlev5 continuation.
                production = CreateProduction(fnGetElement("start-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("endlev5").AddProduction(production);
            }
            // Like endlev1, endlev5 can be followed by a new named sequence.
            production = CreateProduction(fnGetElement("sequences"));
            fnGetNonTerm("endlev5").AddProduction(production);
            // first-reference is the first item after a datatype name: a single reference or range
            // from start-field1-next, or in non-strict mode the start of a list.
            production = CreateProduction(fnGetElement("start-field1-next"));
            fnGetNonTerm("first-reference").AddProduction(production);
            if (parseType != ParseType.Strict)
            {
                // Non-strict list openers mirror the endlev1 continuations, again choosing endlev1
                // or endlev5 for the next item by how deep this item ends.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("semicolon"), fnGetElement("endlev1").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short single reference and then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Full single reference and then endlev5 items.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Range to end-field1 and then endlev1 items.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("semicolon"), fnGetElement("endlev1").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Range with short end and then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Range with full end and then endlev5 items.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start and short end, then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start with an end whose e1-to-e4 group is optional, then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Full start with short end, then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Full start with an end whose prefix group is optional, then endlev5 items.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // A range whose end repeats the datatype name before end-field1, for example "name
                // 3:5 - name 4", followed by endlev1 items since the end stops at field1.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1"), fnGetElement("semicolon"), fnGetElement("endlev1").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Start is field1 with an optional all-or-nothing ".f2.f3.f4:f5" tail, then a
                // dash, the datatype name, end-field1 and endlev1 items.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field5")).AsOptional(GrammarParsingResult.Empty), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1"), fnGetElement("semicolon"), fnGetElement("endlev1").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start, then a named short end e1:e5, passing 1 for all six middle fields,
                // then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Start with an optional tail, then a named short end, passing 1 only for the
                // end's middle fields, then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field5")).AsOptional(GrammarParsingResult.Empty), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Short start with a named full end, then endlev5 items.
                production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                if (production != null)
                    fnGetNonTerm("first-reference").AddProduction(production);
            }
            if (parseType != ParseType.Strict)
            {
                // Start with an optional tail and a named full end, then endlev5 items.
                production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field5")).AsOptional(GrammarParsingResult.Empty), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1"), fnGetElement("period"), fnGetElement("end-field2"), fnGetElement("period"), fnGetElement("end-field3"), fnGetElement("period"), fnGetElement("end-field4"), fnGetElement("colon"), fnGetElement("end-field5"), fnGetElement("semicolon"), fnGetElement("endlev5").Transform(GrammarParsingResult.AsNext));
                fnGetNonTerm("first-reference").AddProduction(production);
            }
            // A sequence is the datatype name, optional whitespace and then a first reference, so
            // every sequence is led by the name.
            production = CreateProduction(fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("first-reference"));
            fnGetNonTerm("sequences").AddProduction(production);
            // Same overload, called on the base with 60 and 0 in the two slots the other calls
            // leave null and with no field values, wrapping first-reference; a null result leaves
            // the alternative out.
            production = base.CreateProduction(parseType, 60, 0, null, fnGetElement("first-reference"));
            if (production != null)
                fnGetNonTerm("pre-sequences").AddProduction(production);
            // pre-sequences also accepts a full named sequence.
            production = CreateProduction(fnGetElement("sequences"));
            fnGetNonTerm("pre-sequences").AddProduction(production);
            // Leaf rules: each field accepts an arabic number and AsField tags the result with the
            // field's own name, the names listed in StartHierarchy and EndHierarchy.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
            fnGetNonTerm("end-field5").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
            fnGetNonTerm("end-field4").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
            fnGetNonTerm("end-field3").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
            fnGetNonTerm("end-field2").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
            fnGetNonTerm("end-field1").AddProduction(production);
            // Start-side leaves follow the same pattern, each relabelling one arabic number.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
            fnGetNonTerm("start-field5").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
            fnGetNonTerm("start-field4").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
            fnGetNonTerm("start-field3").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
            fnGetNonTerm("start-field2").AddProduction(production);
            // start-field1 begins nearly every reference shape above, so it is the outermost
            // number of the start side.
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
            fnGetNonTerm("start-field1").AddProduction(production);
            // end-field1-next is the end of a range after a repeated datatype name: short form
            // e1:e5 with 1 passed for the end's middle fields.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("end-field1-next").AddProduction(production);
            // Or end-field1 with an optional all-or-nothing ".e2.e3.e4:e5" tail.
            production = CreateProduction(fnGetElement("end-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field5")).AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("end-field1-next").AddProduction(production);
            // start-field1-next is the single reference or range used without lists; this first
            // alternative is the short single form.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"));
            if (production != null)
                fnGetNonTerm("start-field1-next").AddProduction(production);
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field5")).AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("start-field1-next").AddProduction(production);
            // Short range with 1 passed for the end's middle fields.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("start-field1-next").AddProduction(production);
            // Range from field1 to end-field1 with an optional full end tail.
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field5")).AsOptional(GrammarParsingResult.Empty));
            fnGetNonTerm("start-field1-next").AddProduction(production);
            // Short start and short end.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1), new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("start-field1-next").AddProduction(production);
            // Short start, end with an optional e1-to-e4 group before end-field5.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("start-field1-next").AddProduction(production);
            // Full start, short end.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 1), new KeyValuePair<string, int>("end-field3", 1), new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1"), fnGetElement("colon"), fnGetElement("end-field5"));
            if (production != null)
                fnGetNonTerm("start-field1-next").AddProduction(production);
            // Full start, end with an optional prefix before end-field5.
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period"), fnGetElement("start-field2"), fnGetElement("period"), fnGetElement("start-field3"), fnGetElement("period"), fnGetElement("start-field4"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("end-field1").FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field5"));
            fnGetNonTerm("start-field1-next").AddProduction(production);
            // Short start, dash, the datatype name again, and an end read by end-field1-next.
            production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 1), new KeyValuePair<string, int>("start-field3", 1), new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("start-field1"), fnGetElement("colon"), fnGetElement("start-field5"), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1-next"));
            if (production != null)
                fnGetNonTerm("start-field1-next").AddProduction(production);
            // Start with an optional full tail, dash, repeated datatype name and an end from
            // end-field1-next.
            production = CreateProduction(fnGetElement("start-field1"), fnGetElement("period").FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field2")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field3")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("period")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field4")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("colon")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-field5")).AsOptional(GrammarParsingResult.Empty), fnGetElement("dash"), fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-field1-next"));
            fnGetNonTerm("start-field1-next").AddProduction(production);
            // parse is the main rule: either pre-sequences, which allows text with no leading name
            // through the base-built alternative, or a named sequence.
            production = CreateProduction(fnGetElement("pre-sequences"));
            fnGetNonTerm("parse").AddProduction(production);
            // Or the datatype name followed directly by a single reference or range, with no list.
            production = CreateProduction(fnGetElement("datatype-name"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-field1-next"));
            fnGetNonTerm("parse").AddProduction(production);
            // detect, parse-none and parse-data-type all resolve to parse, so they accept the same
            // text.
            production = CreateProduction(fnGetElement("parse"));
            fnGetNonTerm("detect").AddProduction(production);
            production = CreateProduction(fnGetElement("parse"));
            fnGetNonTerm("parse-none").AddProduction(production);
            production = CreateProduction(fnGetElement("parse"));
            fnGetNonTerm("parse-data-type").AddProduction(production);
            // parse-level5 and parse-level5mid both resolve to endlev5; the "mid" name matches the
            // suffix DeterminePointRenderCase can append.
            production = CreateProduction(fnGetElement("endlev5"));
            fnGetNonTerm("parse-level5").AddProduction(production);
            production = CreateProduction(fnGetElement("endlev5"));
            fnGetNonTerm("parse-level5mid").AddProduction(production);
            // parse-level1 resolves to endlev1, the rule whose items always begin with field1.
            production = CreateProduction(fnGetElement("endlev1"));
            fnGetNonTerm("parse-level1").AddProduction(production);
            // The dictionary holds the predefined elements and every non-terminal created on
            // demand above.
            return dictElements;
        }

        /// <summary>
        /// Returns the base render case, extended with "mid" for five-field points whose three
        /// middle values are all 1.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            // The base result is copied into a builder so the suffix can be appended without
            // changing it.
            var str = new System.Text.StringBuilder(base.DeterminePointRenderCase(point));
            var numRefPointVals = point.Values;
            var nCount = numRefPointVals.Count;
            // Only indexes 1 to 3 are checked; field5 is not. [3,1,1,1,7] and [3,1,1,1,0] both get
            // "mid", [3,2,1,1,7] does not, and a point with fewer than five values never does.
            if (nCount == 5
                && 1 == numRefPointVals[1]
                && 1 == numRefPointVals[2]
                && 1 == numRefPointVals[3])
                str.Append("mid");
            // Without the suffix the base string is returned unchanged.
            return str.ToString();
        }

        /// <summary>
        /// Writes a point as text using invariant-culture digits: the first value always, and the
        /// other four only for a five-value point that is not 1,1,1,0 in positions 1 to 4.
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            // An empty point, with count 0, produces an empty string.
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            NumericHierarchyReferencePointValueCollection vals = point.Values;
            System.Int32 count = vals.Count;
            // The count check keeps vals[0] from being read on an empty collection.
            if (0 < count)
            {
                // InvariantCulture keeps the digits free of culture-specific formatting, so the
                // text can be parsed back.
                s.Append(vals[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // Points with any count other than five write only the first value; for example, a
            // one-value point [7] gives "7".
            if (5 == count)
            {
                // It just needs a regular reference -- so special case them
                if (!(1 == vals[1]
                    && 1 == vals[2]
                    && 1 == vals[3]
                    && 0 == vals[4]))
                {
                    // All four separators written are periods; the "colon" rule accepts a period,
                    // so "3.2.1.1.0" parses back as field1 3, fields 2 to 4 as 2, 1, 1 and field5
                    // 0, while [3,1,1,1,0] was written as just "3".
                    s.Append(".");
                    s.Append(vals[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    s.Append(".");
                    s.Append(vals[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    s.Append(".");
                    s.Append(vals[3].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    s.Append(".");
                    s.Append(vals[4].ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            // The result holds only digits and periods.
            return s.ToString();
        }
    }
}
