 /*
  * Builds the grammar for references of this data type: an optional title taken from a title
  * table, then up to three levels (an Arabic number, a lower- or upper-case letter, an Arabic
  * number), with dashes for ranges and comma or semicolon lists. GenerateGrammar fills one
  * dictionary with named terminals and nonterminals. Rules refer to each other by name and are
  * created on first mention, so a rule can be used before its productions are added. Each level
  * number is tagged with a field name that matches the StartHierarchy and EndHierarchy arrays, and
  * PointToStringData writes a point back out as dot-separated numbers. List productions are left
  * out when the parse type is Structural.
  */
 namespace Sytato.DataTypes.GrammarDriven
 {
     using Sytato.DataTypes.Grammar;
     using Sytato.Globalization;
     using Sytato.Utility;
     using Sytato.Utility.With;
     using System;
     using System.Collections.Generic;
     using System.Globalization;
     using System.Linq;
     using System.Text;
     using System.Text.RegularExpressions;
     using Wintellect.PowerCollections;

     /// <summary>
     /// Overrides the grammar, the two hierarchy name arrays and the point formatting of
     /// GrammarDrivenDataTypeBase.
     /// </summary>
     public sealed class ApostolicTraditionsDataType : GrammarDrivenDataTypeBase
     {
         public ApostolicTraditionsDataType(string strName) : base(strName)
         {
         }
         
         /// <summary>
         /// Field names run from the broadest level to the narrowest and must equal the names
         /// passed to GrammarParsingResult.AsField in start-level1, start-level2 and start-level3,
         /// so both places must be renamed together. A new array is built on every get, so a caller
         /// cannot change a shared copy.
         /// </summary>
         protected override string[] StartHierarchy
         {
             get { return new string[] { "start-field1", "start-field2", "start-field3" }; }
         }

         /// <summary>
         /// Same ordering rule as StartHierarchy, matched against the AsField names in end-level1,
         /// end-level2 and end-level3.
         /// </summary>
         protected override string[] EndHierarchy
         {
             get { return new string[] { "end-field1", "end-field2", "end-field3" }; }
         }

         /// <summary>
         /// Initialize runs before the instance is returned, so callers of Create receive an
         /// initialized data type rather than a bare constructed one.
         /// </summary>
         public static DataType Create(DataTypeManager dtm, string strName)
         {
             var dataType = new ApostolicTraditionsDataType(strName);
             dataType.Initialize();
             return dataType;
         }
         
         /// <summary>
         /// Returns every grammar element keyed by name. The culture and parseType arguments reach
         /// MatchString and ValuesFromTitleTable, so separators and title words follow the culture.
         /// parseType also decides which list productions are added and what CreateProduction
         /// returns for the scored alternatives.
         /// </summary>
         protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
         {
             // Single registry for the whole grammar. The explicit Add calls and both helpers
             // below write into it, so each name maps to one element shared by every rule that
             // mentions it.
             var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
             
             #region Utility stuff

             // Looks a name up and, if it is absent, stores a new empty NonTerminal under it. This
             // lets a rule such as anchored-ending point at title-ending long before title-ending
             // gets its productions. Every reference shares the same object, so productions added
             // later are seen by all earlier users.
             Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
                 str =>
                     dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str)
                     );
             // Casts with as, so for a name already registered as a terminal (ws, arabic,
             // datatype-name and the like) it yields null, and a following AddProduction would
             // throw. Use it only for structural rule names.
             Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
                     str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

             #endregion

             #region Non numeric, non datatype specific terminals

             // These Add calls must run before any fnGetElement call. If fnGetElement had already
             // created one of these names as an empty nonterminal, Add would throw on the
             // duplicate key.
             dictElements.Add("ws", Whitespace);
             dictElements.Add("upper-roman", UpperRomanNumber);
             dictElements.Add("lower-roman", LowerRomanNumber);
             dictElements.Add("arabic", ArabicNumber);
             dictElements.Add("upper-letter", UpperLetterNumber);
             dictElements.Add("lower-letter", LowerLetterNumber);
             // A long Arabic number is three parts in order: one or two digits, a culture-matched
             // comma, then three digits. Original is the three originals joined. For the parts 12,
             // "," and 345 the value is 12 * 1000 + 345 = 12345, and Original is "12,345".
             dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
                 .With(nonTerminal =>
                 {
                     nonTerminal.AddProduction(
                         new Production<string, GrammarParsingResult>(
                             list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
                                     {
                                         // list[1] is the comma, so the two numbers are read from
                                         // indexes 0 and 2.
                                         NumberStyle = NumberStyle.Arabic,
                                         NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
                                     },
                             new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                               {
                                                                                   NumberStyle = NumberStyle.Arabic,
                                                                                   NumericValue = int.Parse(str)
                                                                               },
                                                                        str => Regex.IsMatch(str, "[0-9]{1,2}")),
                             MatchString(",", culture, parseType),
                             new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                                                               {
                                                                                   NumberStyle = NumberStyle.Arabic,
                                                                                   NumericValue = int.Parse(str)
                                                                               },
                                                                        str => Regex.IsMatch(str, "[0-9]{3}"))));
                 })
             );

             #endregion

             #region Datatype specific stuff

             // Title words are the values ValuesFromTitleTable supplies for these keys, culture
             // and parse type. The title rule below is their only user in this grammar.
             dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));

             #endregion

             #region Structural stuff

             // A dash is any Unicode dash punctuation (\p{Pd}, which includes the hyphen-minus and
             // the en and em dashes), with optional whitespace on either side. So "3-5" and "3 –
             // 5" split into the same three parts.
             fnGetNonTerminal("dash")
                     .AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                     MatchRegex("\\p{Pd}"),
                                                     fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                                    ));
             // The space before the semicolon is optional but the space after it is required: "1;
             // 2" matches and "1;2" does not.
             fnGetNonTerminal("semicolon-ws")
                     .AddProduction(
                         CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(";", culture, parseType),
                                          fnGetElement("ws")
                         ));
             // Same shape as semicolon-ws: "1, 2" matches and "1,2" does not.
             fnGetNonTerminal("comma-ws")
                     .AddProduction(
                         CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                          MatchString(",", culture, parseType),
                                          fnGetElement("ws")
                         ));
             // Either separator may join list items. Every list production below uses this rule
             // rather than the two separators directly.
             fnGetNonTerminal("list-separator")
                     .AddProduction(CreateProduction(fnGetElement("semicolon-ws")));
             fnGetNonTerminal("list-separator")
                     .AddProduction(CreateProduction(fnGetElement("comma-ws")));
             // Both separators that lead down to level three are a colon with optional whitespace,
             // so "12:3" and "a:3" descend the same way.
             fnGetNonTerminal("level1-level3-separator")
                     .AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                     MatchString(":", culture, parseType),
                                                     fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
             fnGetNonTerminal("level2-level3-separator")
                     .AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                                                     MatchString(":", culture, parseType),
                                                     fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
             // Level one and level two are separated only by optional whitespace, so a letter may
             // follow its number directly, as in "12a", or after a space, as in "12 a".
             fnGetNonTerminal("level1-level2-separator")
                     .AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
             // Title and level one likewise need nothing beyond optional whitespace, and title
             // already consumes its own trailing whitespace.
             fnGetNonTerminal("title-level1-separator")
                     .AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
             // A title is one datatype-name value followed by optional whitespace.
             fnGetNonTerminal("title")
                     .AddProduction(CreateProduction(fnGetElement("datatype-name"),
                                                     fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
             // Leaf rules: each one wraps a terminal and tags the result with its field name.
             // Levels one and three are Arabic numbers and level two is a letter of either case.
             // In "12b:4", field1 comes from 12, field2 from b and field3 from 4.
             fnGetNonTerminal("end-level3")
                     .AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")))
                     );
             fnGetNonTerminal("end-level2")
                     .AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
             fnGetNonTerminal("end-level2")
                     .AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
             fnGetNonTerminal("end-level1")
                     .AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));
             fnGetNonTerminal("start-level3")
                     .AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));
             fnGetNonTerminal("start-level2")
                     .AddProduction(CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
             fnGetNonTerminal("start-level2")
                     .AddProduction(CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
             fnGetNonTerminal("start-level1")
                     .AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));
             // anchored-ending and anchored-range each offer a title form or a level-two form.
             // They serve as the ending after a dash and as the item after a list separator.
             fnGetNonTerminal("anchored-ending")
                     .AddProduction(CreateProduction(fnGetElement("title-ending")));
             fnGetNonTerminal("anchored-ending")
                     .AddProduction(CreateProduction(fnGetElement("level2-ending")));
             fnGetNonTerminal("anchored-range")
                     .AddProduction(CreateProduction(fnGetElement("title-range")));
             fnGetNonTerminal("anchored-range")
                     .AddProduction(CreateProduction(fnGetElement("level2-range")));
             // The item after a level-three list separator may be an anchored range or a plain
             // level-three range.
             fnGetNonTerminal("next-level3").AddProduction(CreateProduction(fnGetElement("anchored-range")));
             fnGetNonTerminal("next-level3").AddProduction(CreateProduction(fnGetElement("level3-range")));
             // Each list production is built only when parseType is not Structural, so a
             // Structural parse accepts single references and ranges but no comma or semicolon
             // lists. In each, ValidateSequence checks the first item and then the combined
             // result, and AsNext marks the item after the separator.
             if (parseType != ParseType.Structural)
             {
                 fnGetNonTerminal("level3-ending-asc")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("end-level3").Validate(ValidateSequence)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
                             .Validate(ValidateSequence))
                     );
             }
             // Unconditional alternative: a single level-three end number, available for every
             // parse type.
             fnGetNonTerminal("level3-ending-asc").AddProduction(CreateProduction(fnGetElement("end-level3")));
             fnGetNonTerminal("level3-ending").AddProduction(CreateProduction(fnGetElement("level3-ending-asc")));
             if (parseType != ParseType.Structural)
             {
                 fnGetNonTerminal("level3-asc")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("start-level3").Validate(ValidateSequence)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
                             .Validate(ValidateSequence))
                     );
             }
             fnGetNonTerminal("level3-range")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("level3-asc")
                             .Validate(ValidateRange)
                             .Validate(ValidateRange)));
             fnGetNonTerminal("next-level3").AddProduction(CreateProduction(fnGetElement("anchored-range")));
             fnGetNonTerminal("next-level3").AddProduction(CreateProduction(fnGetElement("level3-range")));
             if (parseType != ParseType.Structural)
             {
                 fnGetNonTerminal("level3-ending-asc")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("end-level3").Validate(ValidateSequence)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
                             .Validate(ValidateSequence))
                     );
             }
             fnGetNonTerminal("level3-ending-asc").AddProduction(CreateProduction(fnGetElement("end-level3")));
             // A level-three ending may instead be an anchored ending, or a level-three number
             // optionally preceded by a level-one end and a colon, as in the "13:2" of
             // "12:5-13:2".
             fnGetNonTerminal("level3-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
             fnGetNonTerminal("level3-ending")
                     .AddProduction(CreateProduction(fnGetElement("level1-ending-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("level3-ending-asc")));
             if (parseType != ParseType.Structural)
             {
                 fnGetNonTerminal("level3-asc")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("start-level3").Validate(ValidateSequence)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
                             .Validate(ValidateSequence))
                     );
             }
             // A level-three start, then optionally a dash and an ending. Without the dash part
             // the reference is a single level-three point, as in "5"; with it, "5-7".
             fnGetNonTerminal("level3-asc").AddProduction(
                     CreateProduction(
                         fnGetElement("start-level3"),
                         fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending"))
                             .AsOptional(GrammarParsingResult.Empty))
                     );
             // The optional level1-desc lets a level-three range carry a leading level-one number
             // and its separator. ValidateRange checks that prefix and then the combined result.
             fnGetNonTerminal("level3-range")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty)
                             .Validate(ValidateRange)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-asc"))
                             .Validate(ValidateRange)));
             if (parseType != ParseType.Structural)
             {
                 fnGetNonTerminal("level2-ending-asc")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("end-level2").Validate(ValidateSequence)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                             .Validate(ValidateSequence))
                     );
             }
             // A level-two end letter, optionally continued by a colon and a level-three ending,
             // so both "c" and "c:4" can close a range.
             fnGetNonTerminal("level2-ending-asc").AddProduction(
                     CreateProduction(
                         fnGetElement("end-level2"),
                         fnGetElement("level2-level3-separator").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending-asc")).AsOptional(GrammarParsingResult.Empty))
                     );
             // The optional level1-ending-desc lets the end of a range move to another level-one
             // number. For "12a-13b" the ending is end-level1 13, the whitespace separator, then
             // end-level2 b.
             fnGetNonTerminal("level2-ending")
                     .AddProduction(CreateProduction(fnGetElement("level1-ending-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("level2-ending-asc")));
             // After a level-two start, a dash leads to an ending and a colon leads down to level
             // three. For example, "a-c" ends with end-level2 c, and "a:3-5" goes to level3-asc
             // with start 3 and end 5.
             fnGetNonTerminal("level2-cont").AddProduction(
                     CreateProduction(fnGetElement("dash"), fnGetElement("anchored-ending")));
             fnGetNonTerminal("level2-cont").AddProduction(
                     CreateProduction(fnGetElement("level2-level3-separator"), fnGetElement("level3-asc"))
                     );
             if (parseType != ParseType.Structural)
             {
                 fnGetNonTerminal("level2-asc")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("start-level2").Validate(ValidateSequence)
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                             .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                             .Validate(ValidateSequence))
                     );
             }
             // Because level2-cont is optional, a lone letter is a complete level-two reference.
             fnGetNonTerminal("level2-asc").AddProduction(
                     CreateProduction(
                         fnGetElement("start-level2"),
                         fnGetElement("level2-cont").AsOptional(GrammarParsingResult.Empty)
                         )
                     );
             // Same pattern as level3-range: an optional level-one prefix followed by the
             // level-two part, checked by ValidateRange before and after they are combined.
             fnGetNonTerminal("level2-range")
                 .AddProduction(
                     CreateProduction(
                         fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty)
                         .Validate(ValidateRange)
                         .FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-asc"))
                         .Validate(ValidateRange)));
             // The item after a level-one list separator may be an anchored range or a plain
             // level-one range.
             fnGetNonTerminal("next-level1").AddProduction(CreateProduction(fnGetElement("anchored-range")));
             fnGetNonTerminal("next-level1").AddProduction(CreateProduction(fnGetElement("level1-range")));
             // CreateProduction returns null when its score disables it for this parse type, and a
             // null result fails the `is` test, so the rule is simply not added. Here the end side gives a level-1 number and a colon but no
             // letter, and the pair passes end-field2 with 0.
             if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 0) },
                                  fnGetElement("end-level1"), fnGetElement("level1-level3-separator"))
                 is Production<string, GrammarParsingResult> elem)
             {
                 fnGetNonTerminal("level1-ending-desc").AddProduction(elem);
             }
             // Plain alternative: a level-one end followed only by the optional-whitespace
             // separator. It is used before a level-two ending.
             fnGetNonTerminal("level1-ending-desc")
                     .AddProduction(CreateProduction(fnGetElement("end-level1"), fnGetElement("level1-level2-separator")));
             // List form of a level-one ending. It is guarded both by the parse type test and by
             // the same null check as the production above.
             if (parseType != ParseType.Structural)
             {
                 if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 0) },
                                      fnGetElement("end-level1")
                                      .Validate(ValidateSequence)
                                      .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                                      .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
                                      .Validate(ValidateSequence))
                     is Production<string, GrammarParsingResult> grammarParsingResult)
                 {
                     fnGetNonTerminal("level1-ending-asc").AddProduction(grammarParsingResult);
                 }
             }
             // A level-one end that goes on to a level-two ending, as the "13b" of "12-13b".
             fnGetNonTerminal("level1-ending-asc")
                     .AddProduction(CreateProduction(fnGetElement("end-level1"), fnGetElement("level1-level2-separator"), fnGetElement("level2-ending-asc")));
             // A bare level-one end, as the "13" of "12-13". Like the other endings without a
             // level-two part, it pairs end-field2 with 0.
             if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("end-field2", 0) },
                 fnGetElement("end-level1"))
                 is Production<string, GrammarParsingResult> productionElement1)
             {
                 fnGetNonTerminal("level1-ending-asc").AddProduction(productionElement1);
             }
             // level1-ending gathers the anchored endings, the level1-ending-asc forms and the
             // further alternatives added below.
             fnGetNonTerminal("level1-ending").AddProduction(CreateProduction(fnGetElement("anchored-ending")));
             fnGetNonTerminal("level1-ending").AddProduction(CreateProduction(fnGetElement("level1-ending-asc")));
             // A level-one number with its optional-whitespace separator, used as the optional
             // prefix in level2-range and level3-range.
             fnGetNonTerminal("level1-desc")
                 .AddProduction(
                     CreateProduction(
                         fnGetElement("start-level1")
                         , fnGetElement("level1-level2-separator"))
                     );
             // The three continuations after a level-one start are a dash and an ending ("12-13"),
             // a colon and level three ("12:3-5"), or the level-two part ("12a-c"). The first two
             // contain no level-two start and pair start-field2 with 0.
             if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 0) },
                 fnGetElement("dash"),
                 fnGetElement("level1-ending"))
                 is Production<string, GrammarParsingResult> cont1)
             {
                 fnGetNonTerminal("level1-cont").AddProduction(cont1);
             }
             if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 0) },
                 fnGetElement("level1-level3-separator"),
                 fnGetElement("level3-asc"))
                 is Production<string, GrammarParsingResult> cont2)
             {
                 fnGetNonTerminal("level1-cont").AddProduction(cont2);
             }
             fnGetNonTerminal("level1-cont").AddProduction(
                     CreateProduction(fnGetElement("level1-level2-separator"), fnGetElement("level2-asc"))
                     );
             // List form of a level-one start, subject to the same parse type test and null check
             // as the other guarded lists.
             if (parseType != ParseType.Structural)
             {
                 if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 0) },
                 fnGetElement("start-level1")
                 .Validate(ValidateSequence)
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                 .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
                 .Validate(ValidateSequence))
                     is Production<string, GrammarParsingResult> grammarParsingResult)
                 {
                     fnGetNonTerminal("level1-asc").AddProduction(grammarParsingResult);
                 }
             }
             // A level-one start followed by one of the level1-cont continuations. The bare start
             // is added just below.
             fnGetNonTerminal("level1-asc").AddProduction(
                     CreateProduction(
                         fnGetElement("start-level1")
                         , fnGetElement("level1-cont")
                         )
                     );
             // A bare level-one start such as "12", again pairing start-field2 with 0 because no
             // letter is present.
             if (CreateProduction(parseType, null, null, new[] { new KeyValuePair<string, int>("start-field2", 0) },
                 fnGetElement("start-level1"))
                 is Production<string, GrammarParsingResult> productionElement)
             {
                 fnGetNonTerminal("level1-asc").AddProduction(productionElement);
             }
             // level1-asc is wrapped as a range under ValidateRange. More alternatives for
             // level1-range are added below.
             fnGetNonTerminal("level1-range")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("level1-asc")
                             .Validate(ValidateRange)
                             .Validate(ValidateRange)));

             // These ending alternatives are built with 0 as the third argument and no field
             // pairs. Whether each one is kept depends on what CreateProduction returns for this
             // parse type.
             if (parseType != ParseType.Structural)
             {
                 if (CreateProduction(parseType, null, 0, null,
                     fnGetElement("end-level1")
                     .Validate(ValidateSequence)
                     .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                     .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                     .Validate(ValidateSequence))
                     is Production<string, GrammarParsingResult> ending1)
                 {
                     fnGetNonTerminal("level1-ending").AddProduction(ending1);
                 }
             }

             // A bare level-one end in this argument form.
             if (CreateProduction(parseType, null, 0, null, fnGetElement("end-level1")
             )
                 is Production<string, GrammarParsingResult> ending2)
             {
                 fnGetNonTerminal("level1-ending").AddProduction(ending2);
             }

             // A level-one end with a colon and a level-three ending, as the "13:2" after the dash
             // in "12-13:2". It pairs end-field2 with 0.
             if (CreateProduction(parseType, null, null,
                 new[] { new KeyValuePair<string, int>("end-field2", 0) },
                 fnGetElement("end-level1")
                 , fnGetElement("level1-level3-separator")
                 , fnGetElement("level3-ending-asc"))
                 is Production<string, GrammarParsingResult> ending3)
             {
                 fnGetNonTerminal("level1-ending").AddProduction(ending3);
             }

             // A level-one end, the optional-whitespace separator and a level-two ending, as in
             // the "13b" of "12-13b".
             fnGetNonTerminal("level1-ending")
                 .AddProduction(CreateProduction(fnGetElement("end-level1")
                     , fnGetElement("level1-level2-separator")
                     , fnGetElement("level2-ending-asc")));

             // List form of a level-one range whose following item must be an anchored range. It
             // is added only for non-Structural parses that CreateProduction keeps.
             if (parseType != ParseType.Structural)
             {
                 if (CreateProduction(parseType, null, 0, null,
                     fnGetElement("start-level1")
                     .Validate(ValidateSequence)
                     .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-separator"))
                     .FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-range").Transform(GrammarParsingResult.AsNext))
                     .Validate(ValidateSequence))
                     is Production<string, GrammarParsingResult> grammarParsingResult)
                 {
                     fnGetNonTerminal("level1-range").AddProduction(grammarParsingResult);
                 }
             }

             // A level-one start optionally followed by a dash and an anchored ending.
             // ValidateRange runs on the start alone and again on the combined result.
             if (CreateProduction(parseType, null, 0, null,
                 fnGetElement("start-level1")
                  .Validate(ValidateRange)
                  .FollowedBy(GrammarParsingResult.Combine,
                              fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("anchored-ending")).AsOptional(GrammarParsingResult.Empty))
                  .Validate(ValidateRange))
                 is Production<string, GrammarParsingResult> grammarParsingResult1)
             {
                 fnGetNonTerminal("level1-range").AddProduction(grammarParsingResult1);
             }

             // A level-one start, a colon and the level-three part, pairing start-field2 with 0.
             // ValidateRange is applied before and after combining.
             if (CreateProduction(parseType, null, null,
                 new[] { new KeyValuePair<string, int>("start-field2", 0) },
                 fnGetElement("start-level1")
                    .Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-level3-separator")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-asc")).Validate(ValidateRange)
                 )
                 is Production<string, GrammarParsingResult> grammarParsingResult2)
             {
                 fnGetNonTerminal("level1-range").AddProduction(grammarParsingResult2);
             }

             // The level-one start, separator and level-two part, validated the same way as the
             // alternative above.
             fnGetNonTerminal("level1-range")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("start-level1")
                             .Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-level2-separator")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2-asc")).Validate(ValidateRange)
                         )
                     );
             // An ending that names the title again, reached through anchored-ending after a dash,
             // followed by a level-one ending.
             fnGetNonTerminal("title-ending")
                         .AddProduction(
                             CreateProduction(
                                 fnGetElement("title")
                                 , fnGetElement("title-level1-separator")
                                 , fnGetElement("level1-ending-asc")
                                 )
                             );
             // The full form: title, separator, then a level-one reference with any continuation.
             // ValidateRange checks the title and then the whole.
             fnGetNonTerminal("title-range")
                     .AddProduction(
                         CreateProduction(
                             fnGetElement("title")
                             .Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-separator")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc")).Validate(ValidateRange)
                         )
                     );
             // Entry rules: detect requires a title. parse-level1 to parse-level3 begin at the
             // named level, each also accepting an anchored range.
             fnGetNonTerminal("detect").AddProduction(CreateProduction(fnGetElement("title-range")));
             fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("anchored-range")));
             fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(fnGetElement("level3-range")));
             fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("anchored-range")));
             fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(fnGetElement("level2-range")));
             fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("anchored-range")));
             fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(fnGetElement("level1-range")));
             // parse accepts a titled range. It also accepts an untitled level-one range when
             // CreateProduction, given 60 as its second argument, returns a production for this
             // parse type.
             if (CreateProduction(parseType, 60, null, null, fnGetElement("level1-range")) is Production<string, GrammarParsingResult> parse1)
             {
                 fnGetNonTerminal("parse").AddProduction(parse1);
             }
             fnGetNonTerminal("parse").AddProduction(CreateProduction(fnGetElement("title-range")));
             // parse-none and parse-data-type only chain down to parse, so all three accept the
             // same input.
             fnGetNonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("parse")));
             fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("parse-none")));

            #endregion

            // Besides the explicit Add entries, the dictionary holds every name created through
            // fnGetElement. A name that was mentioned but never given productions would remain an
            // empty nonterminal.
            return dictElements;
         }

         #region Synthesize Methods

         /// <summary>
         /// Writes up to three values joined by dots, using invariant-culture digits. For example,
         /// [12, 1, 3] gives "12.1.3", [12] gives "12", and an empty list gives an empty string.
         /// Any values after the third are ignored.
         /// </summary>
         protected override string PointToStringData(NumericHierarchyReferencePoint point)
         {
             var b = new StringBuilder();
             var values = point.Values;
             if(values.Count() > 0)
             {
                 b.Append(values[0].ToString(CultureInfo.InvariantCulture));
                 if (values.Count() > 1)
                 {
                     b.Append(".");
                     // A zero second value is still written out as "0", so [12, 0, 4] gives
                     // "12.0.4" and the third value keeps its position.
                     b.Append(
                         (values[1] != 0)
                             ? values[1].ToString(CultureInfo.InvariantCulture)
                             : 0.ToString(CultureInfo.InvariantCulture)
                         );
                     if (values.Count() > 2)
                     {
                         b.Append(".");
                         b.Append(values[2].ToString(CultureInfo.InvariantCulture));
                     }
                 }
             }
             return b.ToString();
         }
         #endregion

     }
 }
