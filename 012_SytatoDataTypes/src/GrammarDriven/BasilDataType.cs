using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Sytato.Utility;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven {
	public sealed class BasilDataType:GrammarDrivenDataTypeBase {
		public BasilDataType(string strName) : base(strName) {
		}

		protected override string[] StartHierarchy {
			get { return new string[]{"start-field1", "start-field2", "start-field3" }; }
		}

		protected override string[] EndHierarchy {
			get { return new string[]{ "end-field1", "end-field2", "end-field3" }; }
		}

		#region Factory
		public static DataType Create(DataTypeManager dtm,string strName) {
			var dt=new BasilDataType(strName);
			dt.Initialize();
			return dt;
		}
		#endregion

        protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType) {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements=new Dictionary<string,IProductionElement<string,GrammarParsingResult>>();

            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement=str => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNT=str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
            dictElements.Add("ws", Whitespace); // One Whitespace

            // Roman Numbering style
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);

            // Long Form Arabic
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => {
                    nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
                        list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {
                            NumberStyle=NumberStyle.Arabic,
                            NumericValue=(list[0].NumericValue*1000)+(list[2].NumericValue)
                        },
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
                                NumberStyle=NumberStyle.Arabic,
                                NumericValue=Int32.Parse(str)
                            }, 
                            str => Regex.IsMatch(str, @"[0-9]{1,2}")
                        ),
                        MatchString(",", culture, parseType),
                        new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
                                NumberStyle=NumberStyle.Arabic,
                                NumericValue=Int32.Parse(str)
                            },
                            str => Regex.IsMatch(str, @"[0-9]{3}")
                        )
                    ));
                })
            );

            // /Tables
            dictElements.Add("author-table", ValuesFromTitleTable(culture, parseType, "author-table", "author"));
            dictElements.Add("work-table", ValuesFromTitleTable(culture, parseType, "work-table", "work", "1", "2", "3", "4", "6"));
            dictElements.Add("ambiguouswork-table",
                             SpecificValuesFromTitleTable(culture, parseType, "ambiguouswork-table", "work", "1", "2", "3", "4", "6"));

            // Dash
            Production<string, GrammarParsingResult> p=
                CreateProduction(new[] {
                        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                        MatchRegex(@"\p{Pd}"),
                        fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    });
            fnGetNT("dash").AddProduction(p);
            // Dot
            p=CreateProduction(new [] {
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(".", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                });
            fnGetNT("period").AddProduction(p);
            // Colon
            p=CreateProduction(new[]{
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(":", culture, parseType),
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
                });
            fnGetNT("colon").AddProduction(p);
            // aSemic
            p=CreateProduction(new [] {
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(";", culture, parseType),
                    fnGetElement("ws")
                });
            fnGetNT("semicolon-ws").AddProduction(p);
            // ?comma
            p=CreateProduction(new [] {
                    fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
                    MatchString(",", culture, parseType),
                    fnGetElement("ws"),
                });
            fnGetNT("comma-ws").AddProduction(p);

            // It's okay to have mulitple Productions, they will all get added.
            p=CreateProduction(new[]{
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
                });
            fnGetNT("end-Chapter-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
                });
            fnGetNT("end-Chapter-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
                });
            fnGetNT("end-Chapter-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
                });
            fnGetNT("start-Chapter-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
                });
            fnGetNT("start-Chapter-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
                });
            fnGetNT("start-Chapter-default").AddProduction(p);


            p=CreateProduction(new[]{
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2"))
                });
            fnGetNT("end-Book-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2"))
                });
            fnGetNT("end-Book-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
                });
            fnGetNT("end-Book-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2"))
                });
            fnGetNT("start-Book-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2"))
                });
            fnGetNT("start-Book-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
                });
            fnGetNT("start-Book-default").AddProduction(p);


            //( Ugh, referencing a table is ugly here )
            p=CreateProduction(new[]{
                    fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("end-field1"))
                });
            fnGetNT("end-AmbiguousWork-default").AddProduction(p);
            
            p=CreateProduction(new[]{
                    fnGetElement("ambiguouswork-table").Transform(GrammarParsingResult.AsField("start-field1"))
                });
            fnGetNT("start-AmbiguousWork-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("work-table").Transform(GrammarParsingResult.AsField("end-field1"))
                });
            fnGetNT("end-Work-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("work-table").Transform(GrammarParsingResult.AsField("start-field1"))
                });
            fnGetNT("start-Work-default").AddProduction(p);


            p=CreateProduction(new[]{
                    fnGetElement("author-table")
                });
            fnGetNT("Author-default").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("semicolon-ws")
                });
            fnGetNT("list-separator").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("comma-ws")
                });
            fnGetNT("list-separator").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("dash")
                });
            fnGetNT("range-separator").AddProduction(p);


            p=CreateProduction(new [] {
                    fnGetElement("ws")
                });
            fnGetNT("X-Y-separator").AddProduction(p);

            p=CreateProduction(new [] {
                    fnGetElement("comma-ws")
                });
            fnGetNT( "X-Y-separator" ).AddProduction(p);

            p=CreateProduction(new [] {
                    fnGetElement("colon")
                });
            fnGetNT( "X-Y-separator" ).AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("period")
                });
            fnGetNT( "X-Y-separator" ).AddProduction(p);

            p=CreateProduction(new [] {
                    fnGetElement("ws")
                });
            fnGetNT( "X-YWord-separator" ).AddProduction(p);

            p=CreateProduction(new [] {
                    fnGetElement("comma-ws")
                });
            fnGetNT( "X-YWord-separator" ).AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("AmbiguousWork-ending"),
                });
            fnGetNT("internal-anchored-ending").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("AmbiguousWork-range"),
                });
            fnGetNT("internal-anchored-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Work-ending"),
                });
            fnGetNT("external-anchored-ending").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Author-ending"),
                });
            fnGetNT("external-anchored-ending").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Work-range"),
                });
            fnGetNT("external-anchored-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Author-range"),
                });
            fnGetNT("external-anchored-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("internal-anchored-ending"),
                });
            fnGetNT("anchored-ending").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("external-anchored-ending"),
                });
            fnGetNT("anchored-ending").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("internal-anchored-range"),
                });
            fnGetNT("anchored-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("external-anchored-range"),
                });
            fnGetNT("anchored-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("anchored-range"),
                });
            fnGetNT("next-AmbiguousWork").AddProduction(p);

            if(parseType!=ParseType.None) {
                p=CreateProduction(new[]{
                        fnGetElement("list-separator"),
                        fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)
                    });
                fnGetNT("more-AmbiguousWork-ending").AddProduction(p);
            }
            p=CreateProduction(new[] {
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                });
            fnGetNT("more-AmbiguousWork-ending").AddProduction(p);

            p=CreateProduction(parseType, null, 0,null,
                               new[] {
                                       fnGetElement("more-AmbiguousWork-ending").AsOptional(GrammarParsingResult.Empty)
                               });
            if(p!=null)
                fnGetNT("AmbiguousWork-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("AmbiguousWork-ending-cont")
                });
            fnGetNT("AmbiguousWork-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Book-ending-asc")
                });
            fnGetNT("AmbiguousWork-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("end-AmbiguousWork-default"),
                fnGetElement("AmbiguousWork-default-ending-cont"),
            });
            fnGetNT("AmbiguousWork-ending-asc").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("AmbiguousWork-ending-asc")
                });
            fnGetNT("AmbiguousWork-ending").AddProduction(p);


            if(parseType!=ParseType.None) {
                p=CreateProduction(new []{
                    fnGetElement("list-separator"),
                    fnGetElement("next-AmbiguousWork").Transform(GrammarParsingResult.AsNext)
                });
                fnGetNT("more-AmbiguousWork").AddProduction(p);
            }
            p=CreateProduction(new[]{
                    fnGetElement("range-separator"),
                    fnGetElement("anchored-ending")
                });
            fnGetNT("more-AmbiguousWork").AddProduction(p);

            p=CreateProduction(parseType,null,0, null, new [] {
                    fnGetElement("more-AmbiguousWork").AsOptional(GrammarParsingResult.Empty), });
            if(p!=null)
                fnGetNT("AmbiguousWork-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("AmbiguousWork-cont"),
                });
            fnGetNT("AmbiguousWork-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("X-YWord-separator"),
                    fnGetElement("Book-asc")
                });
            fnGetNT("AmbiguousWork-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("start-AmbiguousWork-default"),
                fnGetElement("AmbiguousWork-default-cont"),
            });
            fnGetNT("AmbiguousWork-asc").AddProduction(p);


            p=CreateProduction(new[]{
                    fnGetElement("AmbiguousWork-asc")
                });
            fnGetNT("AmbiguousWork-range").AddProduction(p);


            p=CreateProduction(new[]{
                    fnGetElement("anchored-range")
                });
            fnGetNT("next-Chapter").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Chapter-range")
                });
            fnGetNT("next-Chapter").AddProduction(p);


            if(parseType!=ParseType.None) {
                p=CreateProduction(new []{
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                });
                fnGetNT("more-Chapter-ending").AddProduction(p);
            }
            p=CreateProduction(new[]{
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                });
            fnGetNT("more-Chapter-ending").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
                });
            fnGetNT("Chapter-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Chapter-ending-cont")
                });
            fnGetNT("Chapter-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("end-Book-default"), 
                    fnGetNT("X-Y-separator")
                });
            fnGetNT("desc-from-Chapter-ending").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("end-Chapter-default"),
                fnGetElement("Chapter-default-ending-cont"),
            });
            fnGetNT("Chapter-ending-asc").AddProduction(p);

            p=CreateProduction(new[]{ 
                fnGetElement("anchored-ending"),
            });
            fnGetNT("Chapter-ending").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
                fnGetElement("Chapter-ending-asc"),
            });
            fnGetNT("Chapter-ending").AddProduction(p);


            if(parseType!=ParseType.None) {
                p=CreateProduction(new[]{
                    fnGetElement("list-separator"),
                    fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
                });
                fnGetNT("more-Chapter").AddProduction(p);
            }
            p=CreateProduction(new[]{
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"),
            });
            fnGetNT("more-Chapter").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("range-separator"),
                fnGetElement("Chapter-ending"),
            });
            fnGetNT("more-Chapter").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty),
            });
            fnGetNT("Chapter-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Chapter-cont"),
            });
            fnGetNT("Chapter-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("start-Book-default"),
                    fnGetNT("X-Y-separator"),
                });
            fnGetNT("desc-from-Chapter").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("start-Chapter-default"),
                    fnGetElement("Chapter-default-cont"),
                });
            fnGetNT("Chapter-asc").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
                    fnGetNT("Chapter-asc"),
                });
            fnGetNT("Chapter-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("anchored-range"),
                });
            fnGetNT("next-Book").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Book-range"),
                });
            fnGetNT("next-Book").AddProduction(p);


            if(parseType!=ParseType.None) {
                    p=CreateProduction(new[]{
                            fnGetElement("list-separator"),
                            fnGetElement("next-Book").Transform(GrammarParsingResult.AsNext)
                        });
                fnGetNT("more-Book-ending").AddProduction(p);
            }
            p=CreateProduction(new[]{
                fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty),
            });
            fnGetNT("more-Book-ending").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("more-Book-ending").AsOptional(GrammarParsingResult.Empty),
            });
            fnGetNT("Book-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Book-ending-cont"),
            });
            fnGetNT("Book-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("X-Y-separator"),
                    fnGetElement("Chapter-ending-asc")
                });
            fnGetNT("Book-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("end-Book-default"),
                    fnGetElement("Book-default-ending-cont"),
                });
            fnGetNT("Book-ending-asc").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Book-ending-asc"),
                });
            fnGetNT("Book-ending").AddProduction(p);


            if(parseType!=ParseType.None) {
                p=CreateProduction(new[]{
                    fnGetElement("list-separator"),
                    fnGetElement ("next-Book").Transform(GrammarParsingResult.AsNext)
                });
                    fnGetNT("more-Book").AddProduction(p);
            }
            p=CreateProduction(new[]{
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"),
            });
            fnGetNT("more-Book").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("range-separator"),
                fnGetElement("Book-ending"),
            });
            fnGetNT("more-Book").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("more-Book").AsOptional(GrammarParsingResult.Empty),
            });
            fnGetNT("Book-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Book-cont"),
            });
            fnGetNT("Book-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("X-Y-separator"),
                fnGetElement("Chapter-asc"),
            });
            fnGetNT("Book-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("start-Book-default"),
                fnGetElement("Book-default-cont"),
            });
            fnGetNT("Book-asc").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Book-asc"),
            });
            fnGetNT("Book-range").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("anchored-range"),
                });
            fnGetNT("next-Work").AddProduction(p);


            if(parseType!=ParseType.None) {
                p=CreateProduction(new[]{
                        fnGetElement("list-separator"),
                        fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
                    });
                fnGetNT("more-Work-ending").AddProduction(p);
            }
            p=CreateProduction(new[]{
                    fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
                });
            fnGetNT("more-Work-ending").AddProduction(p);

            p=CreateProduction(parseType,null, 0,null, new[]{
                    fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty)
                });
            if(p!=null)
                fnGetNT("Work-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetNT("Work-ending-cont")
                });
            fnGetNT("Work-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("X-YWord-separator"),
                    fnGetNT("Book-ending-asc")
                });
            fnGetNT("Work-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("end-Work-default"),
                    fnGetNT("Work-default-ending-cont")
                });
            fnGetNT("Work-ending-asc").AddProduction(p);

            p=CreateProduction(new[]{
                    fnGetElement("Work-ending-asc")
                });
            fnGetNT("Work-ending").AddProduction(p);


            if(parseType!=ParseType.None) {
                p=CreateProduction(new[]{
                fnGetElement("list-separator"),
                fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext)
            });
                fnGetNT("more-Work").AddProduction(p);
            }
            p=CreateProduction(new[]{
                fnGetElement("range-separator"),
                fnGetElement("anchored-ending"),
            });
            fnGetNT("more-Work").AddProduction(p);

            p=CreateProduction(parseType,null,0,null, new[]{
                fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty),
            });
            if(p!=null)
                fnGetNT("Work-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Work-cont"),
            });
            fnGetNT("Work-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("X-YWord-separator"),
                fnGetElement("Book-asc") 
            });
            fnGetNT("Work-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("start-Work-default"),
                fnGetElement("Work-default-cont"),
            });
            fnGetNT("Work-asc").AddProduction(p);


            p=CreateProduction(new[]{
                fnGetElement("Work-asc"),
            });
            fnGetNT("Work-range").AddProduction(p);


            p=CreateProduction(new[]{
                fnGetElement("X-YWord-separator"),
                fnGetElement("AmbiguousWork-ending-asc")
            });
            fnGetNT("Author-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("X-YWord-separator"),
                fnGetElement("Work-ending-asc") 
            });
            fnGetNT("Author-default-ending-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Author-default"),
                fnGetElement("Author-default-ending-cont"),
            });
            fnGetNT("Author-ending-asc").AddProduction(p);

            p=CreateProduction(new[]{  
                fnGetElement("Author-ending-asc"),
            });
            fnGetNT("Author-ending").AddProduction(p);


            p=CreateProduction(new[]{
                fnGetElement("X-YWord-separator"),
                fnGetElement("AmbiguousWork-asc"),
            });
            fnGetNT("Author-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("X-YWord-separator"),
                fnGetElement("Work-asc"),
            });
            fnGetNT("Author-default-cont").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Author-default"),
                fnGetElement("Author-default-cont"),
            });
            fnGetNT("Author-asc").AddProduction(p);

            p=CreateProduction(new[]{
                fnGetElement("Author-asc"),
            });
            fnGetNT("Author-range").AddProduction(p);

            p=CreateProduction(parseType,80,80,null, new[] {
                fnGetElement("AmbiguousWork-range"),
            });
            if( p!=null) fnGetNT("detect").AddProduction(p);

            p=CreateProduction(new[] {fnGetElement("external-anchored-range")});
            fnGetNT("detect").AddProduction(p);

            p=CreateProduction(new[] { fnGetElement("detect") });
            fnGetNT("parse-none").AddProduction(p);

            p=CreateProduction(new[] { fnGetElement("external-anchored-range") });
            fnGetNT("parse-data-type").AddProduction(p);

            p=CreateProduction(new[] { fnGetElement("AmbiguousWork-range") });
            fnGetNT("parse-data-type").AddProduction(p);

            p=CreateProduction(new[] { fnGetElement("external-anchored-range") });
            fnGetNT("parse-level0-anchors").AddProduction(p);

            p=CreateProduction(new[] { fnGetElement("AmbiguousWork-range") });
            fnGetNT("parse-level0-anchors").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level0-anchors") });
            fnGetNT("parse-level0").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level0-anchors") });
            fnGetNT("parse-level1-anchors").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level1-anchors") });
            fnGetNT("parse-level1").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level1-anchors") });
            fnGetNT("parse-level2-anchors").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level2-anchors") });
            fnGetNT("parse-level2").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("Book-range") });
            fnGetNT("parse-level2").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level2-anchors") });
            fnGetNT("parse-level3-anchors").AddProduction(p);
            
            p=CreateProduction(new[] { fnGetElement("parse-level3-anchors") });
            fnGetNT("parse-level3").AddProduction(p);
            
            
            p=CreateProduction(new[] { fnGetElement("Chapter-range")});
            fnGetNT("parse-level3").AddProduction(p);
            #if !SILVERLIGHT            
            Debug.WriteLine(String.Format("Serialized Grammar Length: {0}", Serialize(dictElements, "parse-none", "parse-data-type", "parse-level0-anchors", "parse-level1-anchors", "parse-level2-anchors", "parse-level3-anchors", "parse-level0",
				      "parse-level1", "parse-level2", "parse-level3", "author-table", "work-table", "dash", "ws").Length));
            #endif
            return dictElements;
		}
	}
}
