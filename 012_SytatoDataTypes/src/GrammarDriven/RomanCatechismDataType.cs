/*
 * Builds a named grammar that parses hierarchical numbered references, such as 5.1.2-8.3, into
 * three levels: Part, Chapter and Question, with preface and preface-question forms sharing the
 * same slots. It also accepts forms led by a keyword for Title, preface, part, chapter and
 * question, and records each parsed number under a start or end field. GenerateGrammar fills one
 * dictionary with terminals and NonTerminals. fnGetElement creates an empty NonTerminal for any
 * name on first use, so a rule may refer to a name whose productions are only added further down.
 * Every level follows the same pattern: a start number, then either a deeper level after a
 * separator or a continuation that ranges with a dash or lists further items. The entry
 * NonTerminals at the end (detect, parse-none, parse-data-type, parse-level0 to parse-level3)
 * expose different subsets of these forms, and ParseType.None drops every list-continuation
 * alternative.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Sealed data type whose own logic is the two field hierarchies and the grammar from
	/// GenerateGrammar, all overrides of members declared by GrammarDrivenDataTypeBase.
	/// </summary>
	public sealed class RomanCatechismDataType : GrammarDrivenDataTypeBase
	{
		// Constructor
		// ============================================================
		public RomanCatechismDataType(string strName) : base(strName) { }

		// Overides
		// ============================================================

		protected override string[] StartHierarchy { get { return new [] { "start-field1", "start-field2", "start-field3" }; } }

		/// <summary>
		/// Both arrays name fields in the order the grammar nests them: field1 receives Part
		/// numbers and preface keywords, field2 Chapter and preface-question numbers, and field3
		/// Question numbers, each through the AsField transforms below. Those AsField calls use the
		/// same literal strings, so renaming an entry here means changing every matching string in
		/// GenerateGrammar as well.
		/// </summary>
		protected override string[] EndHierarchy { get { return new [] { "end-field1", "end-field2", "end-field3" }; } }


		// Static Methods
		// ============================================================
		
		public static DataType Create(DataTypeManager dtm, string strName) {
			// The constructor only forwards the name to the base and does not call Initialize, so
			// Create is the way to get an instance that has already been initialized.
			var newType = new RomanCatechismDataType(strName);
			newType.Initialize();
			return newType;
		}

		// Grammar
		// ============================================================
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType) {
		   
			// Single table of every grammar element, keyed by name and returned at the end.
			// Because fnGetElement inserts a blank NonTerminal the first time a name is requested,
			// references may appear before the rule they name, as Chapter-ending does inside
			// more-PrefaceQuestion. By the same mechanism, a misspelt name silently becomes a new
			// empty rule rather than raising an error.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>> ();

			// Declares a function called fnGetElement that returns the element with the given name
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => {
				// Gets a value for the given key. If the key does not exsist, a new value will be created using the factory delegate and returned. The new value
				// is added to the dictionary.
				return dictElements.GetOrAddValue (str, () => new NonTerminal<string, GrammarParsingResult> (str));
			};

			// Declares a function called fnGetNonTerminal that returns the element with the given name as a NonTerminal
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = delegate(string str) {
				// using fnGetElement to call value for the str that is being passed into fnGetElement 
				// and return that value it as value of type NonTerminal or if it doesn't exsist, you get "null"
				return fnGetElement (str) as NonTerminal<string, GrammarParsingResult>;
			};
			


		//ALL TERMINAL MAPPING SECTION
			dictElements.Add ("ws", Whitespace);
			// Terminals are inserted with Add, which throws if the key already exists. These
			// lines, with ws just above, must therefore run before any fnGetElement call for the
			// same names, or the factory would already have stored a NonTerminal under them. Since
			// fnGetNonTerminal casts with as, passing one of these names to it yields null
			// whenever the stored element is not a NonTerminal.
			dictElements.Add ("upper-roman", UpperRomanNumber);
			dictElements.Add ("lower-roman", LowerRomanNumber);
			dictElements.Add ("arabic", ArabicNumber);
			dictElements.Add ("upper-letter", UpperLetterNumber);
			dictElements.Add ("lower-letter", LowerLetterNumber);
			 
			// long-arabic has a single production of three parts: a digit group tested with the
			// pattern [0-9]{1,2}, a comma matched through MatchString, and a group tested with
			// [0-9]{3}. Each digit Terminal parses its own text with int.Parse.
			dictElements.Add ("long-arabic", new NonTerminal<string, GrammarParsingResult> ("long-arabic")
				.With (nonTerminal => {
					// The action receives the three child results in order and rebuilds Original
					// by concatenating each child's Original, so the comma stays in the text:
					// "12", "," and "345" give "12,345".
					nonTerminal.AddProduction (new Production<string, GrammarParsingResult> (list => 
						new GrammarParsingResult (list.Aggregate ("", (str, result) => str + result.Original)) {
							
							// The comma at index 1 is skipped when computing the value. The first
							// group is multiplied by 1000 and the third is added, so "12,345"
							// yields 12 * 1000 + 345 = 12345.
							NumberStyle = NumberStyle.Arabic,
							NumericValue = list [0].NumericValue * 1000 + list [2].NumericValue
						},
						new Terminal<string, GrammarParsingResult> (str => new GrammarParsingResult (str) {
							NumberStyle = NumberStyle.Arabic,
							NumericValue = int.Parse (str)
						}, str => Regex.IsMatch (str, @"[0-9]{1,2}")),
						MatchString (",", culture, parseType),
						new Terminal<string, GrammarParsingResult> (str => new GrammarParsingResult (str) {
							NumberStyle = NumberStyle.Arabic,
							NumericValue = int.Parse (str)
						}, str => Regex.IsMatch (str, @"[0-9]{3}"))
					));
				})
			);
			
			
			// The keyword elements come from the base helper ValuesFromTitleTable, built for the
			// current culture and parse type and stored under the name given as its third
			// argument. The rules below reach them only through the -default NonTerminals that
			// wrap them; for example, chapter-table is used through ChapterWord-default.
			dictElements.Add ("title-table", ValuesFromTitleTable (culture, parseType, "title-table", "title"));
			// preface-table is the one keyword table whose match is itself recorded as a field
			// value: start-PrefaceWord-default and end-PrefaceWord-default wrap it with AsField on
			// field1.
			dictElements.Add ("preface-table", ValuesFromTitleTable (culture, parseType, "preface-table", "preface"));
			dictElements.Add ("part-table", ValuesFromTitleTable (culture, parseType, "part-table", "part"));
			dictElements.Add ("chapter-table", ValuesFromTitleTable (culture, parseType, "chapter-table", "chapter"));
			// question-table serves both QuestionWord-default and PrefaceQuestionWord-default. The
			// same keyword can therefore open either a Question or a preface-question reference,
			// depending on which surrounding rule is being matched.
			dictElements.Add ("question-table", ValuesFromTitleTable (culture, parseType, "question-table", "question"));
						
			
			// matches dash (-), and allows optional whitespace before and after
			fnGetNonTerminal ("dash").AddProduction (CreateProduction (
				fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty),
				MatchRegex (@"\p{Pd}"),
				fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty)));

			// matches period (.), and allows optional whitespace before and after
			fnGetNonTerminal ("period").AddProduction (CreateProduction (fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty), MatchString (".", culture, parseType), fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty)));

			// matches colon (:), and allows optional whitespace before and after
			fnGetNonTerminal ("colon").AddProduction (CreateProduction (fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty),
				MatchString (@":", culture, parseType), fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty)));

			// matches a semicolon (;), and the whitespace infront of it.
			fnGetNonTerminal ("semicolon-ws").AddProduction (
				CreateProduction (fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty),
								  MatchString (";", culture, parseType),
								  fnGetElement ("ws")
				)
			);

			// matches a comma (,), and the whitespace infront of it.
			fnGetNonTerminal ("comma-ws").AddProduction (
				CreateProduction (fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty),
								  MatchString (",", culture, parseType),
								  fnGetElement ("ws")
				)
			);

			// comma-ws and semicolon-ws above end with a ws that is not optional, unlike dash,
			// period and colon. A comma therefore joins items only when whitespace follows it: "1,
			// 2" matches comma-ws but "1,2" does not. optional-ws has a single alternative that
			// can match nothing at all.
			fnGetNonTerminal ("optional-ws").AddProduction (
				CreateProduction (fnGetElement ("ws").AsOptional (GrammarParsingResult.Empty))
			);

			// End-Question will resolve into an Arabic number
			fnGetNonTerminal ("end-Question-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("end-field3"))
				)
			);
			// Each level number accepts upper-case Roman, lower-case Roman or Arabic digits as
			// three separate alternatives, all tagged with the same field, so "III", "iii" and "3"
			// all fill end-field3.
			fnGetNonTerminal ("end-Question-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("end-field3"))
				)
			);
			// AsField wraps the matched number so its value is recorded under the named field. The
			// start rules that follow are the same three alternatives writing start-field3
			// instead.
			fnGetNonTerminal ("end-Question-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("end-field3"))
				)
			);
			// start-Question will resolve into an Arabic number
			fnGetNonTerminal ("start-Question-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("start-field3"))
				)
			);
			// Start and end variants differ only in the field they write. A question range like
			// 2-5 puts 2 in start-field3 through Question-asc and 5 in end-field3 through
			// Question-ending-asc.
			fnGetNonTerminal ("start-Question-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("start-field3"))
				)
			);
			fnGetNonTerminal ("start-Question-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("start-field3"))
				)
			);

			// QuestionWord will resolve into an Arabic number
			fnGetNonTerminal ("QuestionWord-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("question-table")
				)
			);

			// end-Chapter will resolve into an Arabic number
			fnGetNonTerminal ("end-Chapter-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("end-field2"))
				)
			);
			// Chapter numbers use the same three alternatives but write field2, the middle entry
			// of both hierarchies.
			fnGetNonTerminal ("end-Chapter-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("end-field2"))
				)
			);
			fnGetNonTerminal ("end-Chapter-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("end-field2"))
				)
			);
			// start-Chapter will resolve into an Arabic number
			fnGetNonTerminal ("start-Chapter-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("start-field2"))
				)
			);
			fnGetNonTerminal ("start-Chapter-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("start-field2"))
				)
			);
			fnGetNonTerminal ("start-Chapter-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("start-field2"))
				)
			);

			// ChapterWord will resolve into an Arabic number
			fnGetNonTerminal ("ChapterWord-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("chapter-table")
				)
			);

			// end-Part will resolve into an Arabic number
			fnGetNonTerminal ("end-Part-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("end-field1"))
				)
			);
			// Part numbers write field1, the outermost entry, so in "5.1.2" the Part rule takes
			// the 5.
			fnGetNonTerminal ("end-Part-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("end-field1"))
				)
			);
			fnGetNonTerminal ("end-Part-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("end-field1"))
				)
			);
			// start-Part will resolve into an Arabic number
			fnGetNonTerminal ("start-Part-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("start-field1"))
				)
			);
			fnGetNonTerminal ("start-Part-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("start-field1"))
				)
			);
			fnGetNonTerminal ("start-Part-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("start-field1"))
				)
			);

			// PartWord will resolve into an Arabic number
			fnGetNonTerminal ("PartWord-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("part-table")
				)
			);

			// end-PrefaceQuestion will resolve into an Arabic number
			fnGetNonTerminal ("end-PrefaceQuestion-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("end-field2"))
				)
			);
			// Preface-question numbers also write field2, the slot Chapter numbers use, so the
			// field name alone does not show which of the two rules produced the value.
			fnGetNonTerminal ("end-PrefaceQuestion-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("end-field2"))
				)
			);
			fnGetNonTerminal ("end-PrefaceQuestion-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("end-field2"))
				)
			);
			// start-PrefaceQuestion will resolve into an Arabic number
			fnGetNonTerminal ("start-PrefaceQuestion-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("upper-roman").Transform (GrammarParsingResult.AsField ("start-field2"))
				)
			);
			fnGetNonTerminal ("start-PrefaceQuestion-default").AddProduction (
			   CreateProduction (
					fnGetElement ("lower-roman").Transform (GrammarParsingResult.AsField ("start-field2"))
				)
			);
			fnGetNonTerminal ("start-PrefaceQuestion-default").AddProduction (
			   CreateProduction (
					fnGetElement ("arabic").Transform (GrammarParsingResult.AsField ("start-field2"))
				)
			);

			// PrefaceQuestionWord will resolve into an Arabic number
			fnGetNonTerminal ("PrefaceQuestionWord-default").AddProduction (
				CreateProduction (																 
					fnGetElement ("question-table")
				)
			);

			// end-PrefaceWord will resolve into an Arabic number
			var productionOrNull1 = this.CreateProduction (
				parseType,
				null,
				null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int> ("end-field1", 0) },
				new [] { fnGetElement ("preface-table").Transform (GrammarParsingResult.AsField ("end-field1")) });
			// The five-argument CreateProduction overload can return null. In that case
			// end-PrefaceWord-default gets no alternative from this call, and every later use of
			// this overload is guarded the same way. Here the preface keyword itself becomes the
			// end-field1 value, with the pair (end-field1, 0) passed alongside.
			if (productionOrNull1 != null)
				fnGetNonTerminal ("end-PrefaceWord-default").AddProduction (productionOrNull1);
			
			// start-PrefaceWord will resolve into an Arabic number
			var productionOrNull2 = this.CreateProduction (
				parseType,
				null,
				null,
				new KeyValuePair<string, int>[] { new KeyValuePair<string, int> ("start-field1", 0) },
				new [] { fnGetElement ("preface-table").Transform (GrammarParsingResult.AsField ("start-field1")) });
			// Same construction for the start field. If this call returns null,
			// start-PrefaceWord-default holds no production, and every preface rule that begins
			// with it has nothing at its first position.
			if (productionOrNull2 != null)
				fnGetNonTerminal ("start-PrefaceWord-default").AddProduction (productionOrNull2);

			// Title will resove into a Roman Catechism (no abbr input)

			fnGetNonTerminal ("Title-default").AddProduction (
				CreateProduction (																	
					fnGetElement ("title-table")
			   )
			);

			//***** SEPARATORS *****

			// This will produce a dash-minus (-)
			fnGetNonTerminal ("range-separator").AddProduction (
				CreateProduction (
					fnGetElement ("dash")
				)        
			);

			// X-Y-separator joins numbers at adjacent levels, as between the 5 and 1 of "5.1". Its
			// four alternatives accept whitespace, a comma followed by whitespace, a colon or a
			// period. range-separator above is just dash, whose \p{Pd} class accepts any Unicode
			// dash punctuation, such as a hyphen-minus or an en dash, with optional whitespace
			// around it.
			fnGetNonTerminal ("X-Y-separator").AddProduction (
				CreateProduction (
					fnGetElement ("ws")
				)        
			);

			fnGetNonTerminal ("X-Y-separator").AddProduction (
				CreateProduction (
					fnGetElement ("comma-ws")
				)        
			);

			fnGetNonTerminal ("X-Y-separator").AddProduction (
				CreateProduction (
					fnGetElement ("colon")
				)        
			);

			fnGetNonTerminal ("X-Y-separator").AddProduction (
				CreateProduction (
					fnGetElement ("period")
				)        
			);

			// XWord-Y-separator sits between a keyword and its own number and accepts only
			// whitespace, so a keyword cannot be joined to its number by a period or colon.
			fnGetNonTerminal ("XWord-Y-separator").AddProduction (
				CreateProduction (
					fnGetElement ("ws")
				)        
			);

			// X-YWord-separator sits before a lower-level keyword and accepts whitespace or a
			// comma followed by whitespace. This lets a Part number continue into a chapter
			// keyword through Part-default-cont.
			fnGetNonTerminal ("X-YWord-separator").AddProduction (
				CreateProduction (
					fnGetElement ("ws")
				)        
			);

			fnGetNonTerminal ("X-YWord-separator").AddProduction (
				CreateProduction (
					fnGetElement ("comma-ws")
				)        
			);
			// ending only references
			fnGetNonTerminal ("internal-anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("QuestionWord-ending")
			   )
			);

			// Anchored forms are references that begin with a keyword. internal-anchored-ending
			// collects the four endings led by a question, chapter, part or preface keyword, while
			// the external variants further down wrap only the Title forms.
			fnGetNonTerminal ("internal-anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("ChapterWord-ending")
			   )
			);

			fnGetNonTerminal ("internal-anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("PartWord-ending")
			   )
			);

			fnGetNonTerminal ("internal-anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("PrefaceWord-ending")
			   )
			);

			// range references
			fnGetNonTerminal ("internal-anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("QuestionWord-range")
			   )
			);

			// internal-anchored-range offers the same four keyword-led choices for full ranges
			// rather than endings.
			fnGetNonTerminal ("internal-anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("ChapterWord-range")
			   )
			);

			fnGetNonTerminal ("internal-anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("PartWord-range")
			   )
			);

			fnGetNonTerminal ("internal-anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("PrefaceWord-range")
			   )
			);

			// exterenal anchored
			//title ending and range
			fnGetNonTerminal ("external-anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("Title-ending")
				)
			);
				
			// Title-ending and Title-range are referenced only here. The rest of the grammar
			// reaches Title forms through these two rules and the anchored rules built on them.
			fnGetNonTerminal ("external-anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("Title-range")
				)
			);
			// back to anchored
			fnGetNonTerminal ("anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("internal-anchored-ending")
			   )
			);
			// anchored-ending is the union of internal and external endings. Every more- rule for
			// the five levels offers range-separator followed by it, so a range at any level may
			// close on a reference led by a keyword.
			fnGetNonTerminal ("anchored-ending").AddProduction (
				CreateProduction (																
					fnGetElement ("external-anchored-ending")
			   )
			);
			fnGetNonTerminal ("anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("internal-anchored-range")
			   )
			);
			// anchored-range is the union used as the first alternative of each next- rule, so an
			// item after a list separator may switch to a reference led by a keyword.
			fnGetNonTerminal ("anchored-range").AddProduction (
				CreateProduction (																
					fnGetElement ("external-anchored-range")
			   )
			);
			
			// references
			fnGetNonTerminal ("next-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("anchored-range")));
			// next-PrefaceQuestion lists what may follow a list separator here: either an anchored
			// range or another preface-question range.
			fnGetNonTerminal ("next-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestion-range")));

			// List-continuation alternatives are added only when parseType is not None. Under
			// None, each more- and more-…-ending rule keeps only its non-list alternatives.
			if (parseType != ParseType.None) {
				// AsNext is applied to the result of the item after the separator. The same list
				// pattern is repeated for every level below.
				fnGetNonTerminal ("more-PrefaceQuestion-ending").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-PrefaceQuestion").Transform (GrammarParsingResult.AsNext)));
			}
			// The other alternative is undefined wrapped in AsOptional(Empty), so
			// more-PrefaceQuestion-ending can succeed with an empty result. Under ParseType.None
			// this is its only alternative.
			fnGetNonTerminal ("more-PrefaceQuestion-ending").AddProduction (CreateProduction (fnGetElement ("undefined").AsOptional (GrammarParsingResult.Empty)));
			// A second AsOptional lets the ending continuation produce Empty when nothing follows
			// the last number.
			fnGetNonTerminal ("PrefaceQuestion-ending-cont").AddProduction (CreateProduction (fnGetElement ("more-PrefaceQuestion-ending").AsOptional (GrammarParsingResult.Empty)));
			// This rule has only one alternative. Preface questions have no deeper level to
			// descend into, unlike Chapter-default-ending-cont, which can continue into question
			// endings.
			fnGetNonTerminal ("PrefaceQuestion-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestion-ending-cont")));       
			// ending only
			fnGetNonTerminal ("desc-from-PrefaceQuestion-ending").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-default"), fnGetElement ("XWord-Y-separator")));
			// An ending at this level is an end number followed by its continuation. In the
			// preface-question range "2-4", the 4 reaches end-field2 through this rule.
			fnGetNonTerminal ("PrefaceQuestion-ending-asc").AddProduction (CreateProduction (fnGetElement ("end-PrefaceQuestion-default"), fnGetElement ("PrefaceQuestion-default-ending-cont")));
			
			// ending might be an anchored reference
			fnGetNonTerminal ("PrefaceQuestion-ending").AddProduction (CreateProduction (fnGetElement ("anchored-ending")));
			// The optional prefix is the question keyword followed by whitespace, so the closing
			// side of a range may repeat the keyword before its number.
			fnGetNonTerminal ("PrefaceQuestion-ending").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-PrefaceQuestion-ending").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("PrefaceQuestion-ending-asc"))
			);
			// or it might just be a descending order to another number
			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-PrefaceQuestion").Transform (GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal ("more-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));        
			// After a dash, a preface-question range may also close on a Chapter-ending. Through
			// desc-from-Chapter-ending, "2-3.4" puts 3 in end-field1 and 4 in end-field2.
			fnGetNonTerminal ("more-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Chapter-ending")));        
			fnGetNonTerminal ("more-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("PrefaceQuestion-ending")));        
			fnGetNonTerminal ("more-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("PrefaceQuestionWord-ending")));        
			

			// Making more-PrefaceQuestion optional means a start number alone is already a
			// complete range.
			fnGetNonTerminal ("PrefaceQuestion-cont").AddProduction (CreateProduction (fnGetElement ("more-PrefaceQuestion").AsOptional (GrammarParsingResult.Empty)));
			fnGetNonTerminal ("PrefaceQuestion-default-cont").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestion-cont")));       

			// desc-from-PrefaceQuestion is the keyword followed by whitespace.
			// PrefaceQuestion-range makes it optional, so bare input and input led by the keyword
			// share one rule.
			fnGetNonTerminal ("desc-from-PrefaceQuestion").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-default"), fnGetElement ("XWord-Y-separator")));
			fnGetNonTerminal ("PrefaceQuestion-asc").AddProduction (CreateProduction (fnGetElement ("start-PrefaceQuestion-default"), fnGetElement ("PrefaceQuestion-default-cont")));

			// will support things like 1.2.3, 5.1.2-8.3
			fnGetNonTerminal ("PrefaceQuestion-range").AddProduction (CreateProduction (fnGetElement ("desc-from-PrefaceQuestion").AsOptional (GrammarParsingResult.Empty), fnGetElement ("PrefaceQuestion-asc")));
			// The Word variants require the keyword: question-table, whitespace, then the same
			// ending or ascending rule the bare form uses. Input led by the keyword can therefore
			// match both PrefaceQuestionWord-range and PrefaceQuestion-range.
			fnGetNonTerminal ("PrefaceQuestionWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("PrefaceQuestion-ending-asc")));
			fnGetNonTerminal ("PrefaceQuestionWord-ending-asc").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-default"), fnGetElement ("PrefaceQuestionWord-default-ending-cont")));
			fnGetNonTerminal ("PrefaceQuestionWord-ending").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-ending-asc")));
	
			fnGetNonTerminal ("PrefaceQuestionWord-default-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("PrefaceQuestion-asc")));
			fnGetNonTerminal ("PrefaceQuestionWord-asc").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-default"), fnGetElement ("PrefaceQuestionWord-default-cont")));
			fnGetNonTerminal ("PrefaceQuestionWord-range").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-asc")));
			
			fnGetNonTerminal ("next-PrefaceWord").AddProduction (CreateProduction (fnGetElement ("anchored-range")));
			// After a list separator that follows a preface reference, the next item may be a bare
			// Part-range, so one list can mix preface and part references.
			fnGetNonTerminal ("next-PrefaceWord").AddProduction (CreateProduction (fnGetElement ("Part-range")));

			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-PrefaceWord-ending").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-PrefaceWord").Transform (GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal ("more-PrefaceWord-ending").AddProduction (CreateProduction (fnGetElement ("undefined").AsOptional (GrammarParsingResult.Empty)));
			// PrefaceWord-ending-cont is built with the five-argument overload and the arguments
			// null, 0 and null. When that returns null, the rule has no alternative at all, unlike
			// the Question and PrefaceQuestion versions, which are built unconditionally.
			var productionOrNull3 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("more-PrefaceWord-ending").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull3 != null)
				fnGetNonTerminal ("PrefaceWord-ending-cont").AddProduction (productionOrNull3);
			// if this isn't a reference type, just a basic range type, every element needs avaliability
			fnGetNonTerminal ("PrefaceWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("PrefaceWord-ending-cont")));       
			// Besides stopping here, a preface ending may descend after whitespace or a comma with
			// whitespace into a preface-question ending, either bare or led by a keyword.
			fnGetNonTerminal ("PrefaceWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PrefaceQuestion-ending-asc")));
			fnGetNonTerminal ("PrefaceWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PrefaceQuestionWord-ending-asc")));
			// end-PrefaceWord-default matches the preface keyword itself, so a preface ending
			// begins with that keyword rather than with a number.
			fnGetNonTerminal ("PrefaceWord-ending-asc").AddProduction (CreateProduction (fnGetElement ("end-PrefaceWord-default"), fnGetElement ("PrefaceWord-default-ending-cont")));

			// ending supports references
			fnGetNonTerminal ("PrefaceWord-ending").AddProduction (CreateProduction (fnGetElement ("PrefaceWord-ending-asc")));
			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-PrefaceWord").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-PrefaceWord").Transform (GrammarParsingResult.AsNext)));
			}
			// After a dash, a preface range may close on an anchored ending or on a Part-ending.
			fnGetNonTerminal ("more-PrefaceWord").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));        
			fnGetNonTerminal ("more-PrefaceWord").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Part-ending")));        
			// Guarded like the other five-argument productions. If null is returned,
			// PrefaceWord-cont is empty, and so is the first alternative of
			// PrefaceWord-default-cont that refers to it.
			var productionOrNull4 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("more-PrefaceWord").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull4 != null)
				fnGetNonTerminal ("PrefaceWord-cont").AddProduction (productionOrNull4);
			// if this isn't a reference type, just a basic range type, every element needs avaliability
			fnGetNonTerminal ("PrefaceWord-default-cont").AddProduction (CreateProduction (fnGetElement ("PrefaceWord-cont")));       
			// This is where a preface keyword descends into preface questions. A preface keyword,
			// whitespace and 3 set start-field1 from the keyword and start-field2 to 3 through
			// PrefaceQuestion-asc.
			fnGetNonTerminal ("PrefaceWord-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PrefaceQuestion-asc")));
			fnGetNonTerminal ("PrefaceWord-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PrefaceQuestionWord-asc")));
			fnGetNonTerminal ("PrefaceWord-asc").AddProduction (CreateProduction (fnGetElement ("start-PrefaceWord-default"), fnGetElement ("PrefaceWord-default-cont")));

			// will support things like 1.2.3, 5.1.2-8.3
			fnGetNonTerminal ("PrefaceWord-range").AddProduction (CreateProduction (fnGetElement ("PrefaceWord-asc")));
			// The Question rules repeat the preface-question pattern, except that they may be
			// preceded by chapter and part numbers through the desc-from-Question rules.
			fnGetNonTerminal ("next-Question").AddProduction (CreateProduction (fnGetElement ("anchored-range")));
			fnGetNonTerminal ("next-Question").AddProduction (CreateProduction (fnGetElement ("Question-range")));

			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-Question-ending").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-Question").Transform (GrammarParsingResult.AsNext)));
			}
			
			fnGetNonTerminal ("more-Question-ending").AddProduction (CreateProduction (fnGetElement ("undefined").AsOptional (GrammarParsingResult.Empty)));
			fnGetNonTerminal ("Question-ending-cont").AddProduction (CreateProduction (fnGetElement ("more-Question-ending").AsOptional (GrammarParsingResult.Empty)));
			// Question-default-ending-cont has a single alternative because Question is the
			// deepest level and has nothing to descend into.
			fnGetNonTerminal ("Question-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("Question-ending-cont")));       
			// ending only
			fnGetNonTerminal ("desc-from-Question-ending").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-Chapter-ending").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("end-Chapter-default"),
					fnGetElement ("X-Y-separator")
				)
			);
			// desc-from-Question-ending, above, lets an ending restate the higher levels: an
			// optional Part prefix, then a Chapter end number and a level separator. After a dash,
			// "8.3" writes 8 to end-field2 and 3 to end-field3.
			fnGetNonTerminal ("Question-ending-asc").AddProduction (CreateProduction (fnGetElement ("end-Question-default"), fnGetElement ("Question-default-ending-cont")));
			
			// ending might be an anchored reference
			fnGetNonTerminal ("Question-ending").AddProduction (CreateProduction (fnGetElement ("anchored-ending")));
			// Question-ending accepts either an anchored ending or the numeric form, so a question
			// range can close with either.
			fnGetNonTerminal ("Question-ending").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-Question-ending").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("Question-ending-asc"))
			);
			// or it might just be a descending order to another number
			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-Question").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-Question").Transform (GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal ("more-Question").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));        
			// The full trace of "5.1.2-8.3" through Question-range ends here: the dash is
			// range-separator, and "8.3" is read by Question-ending as described above.
			fnGetNonTerminal ("more-Question").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Question-ending")));        
			
			fnGetNonTerminal ("Question-cont").AddProduction (CreateProduction (fnGetElement ("more-Question").AsOptional (GrammarParsingResult.Empty)));
			fnGetNonTerminal ("Question-default-cont").AddProduction (CreateProduction (fnGetElement ("Question-cont")));       

			// desc-from-Question is the start-side prefix: an optional Part start number with
			// separator, then a Chapter start number and a separator. Through Question-range,
			// "5.1.2" sets start-field1 to 5, start-field2 to 1 and start-field3 to 2.
			fnGetNonTerminal ("desc-from-Question").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-Chapter").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("start-Chapter-default"),
					fnGetElement ("X-Y-separator")
				)
			);
			fnGetNonTerminal ("Question-asc").AddProduction (CreateProduction (fnGetElement ("start-Question-default"), fnGetElement ("Question-default-cont")));

			// will support things like 1.2.3, 5.1.2-8.3
			fnGetNonTerminal ("Question-range").AddProduction (CreateProduction (fnGetElement ("desc-from-Question").AsOptional (GrammarParsingResult.Empty), fnGetElement ("Question-asc")));
			// After the question keyword, only whitespace may come before the question number.
			fnGetNonTerminal ("QuestionWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("Question-ending-asc")));
			// The higher levels before a question keyword use X-YWord-separator, so the chapter
			// number and the keyword are separated by whitespace or a comma with whitespace, not
			// by a period.
			fnGetNonTerminal ("desc-from-QuestionWord-ending").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-Chapter-ending").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("end-Chapter-default"),
					fnGetElement ("X-YWord-separator")
				)
			);
			fnGetNonTerminal ("QuestionWord-ending-asc").AddProduction (CreateProduction (fnGetElement ("QuestionWord-default"), fnGetElement ("QuestionWord-default-ending-cont")));
			fnGetNonTerminal ("QuestionWord-ending").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-QuestionWord-ending").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("QuestionWord-ending-asc")
				)
			);

			fnGetNonTerminal ("QuestionWord-default-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("Question-asc")));
			// Start-side mirror of desc-from-QuestionWord-ending: an optional Part prefix and a
			// Chapter start number may precede the keyword.
			fnGetNonTerminal ("desc-from-QuestionWord").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-Chapter").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("start-Chapter-default"),
					fnGetElement ("X-YWord-separator")
				)
			);
			fnGetNonTerminal ("QuestionWord-asc").AddProduction (CreateProduction (fnGetElement ("QuestionWord-default"), fnGetElement ("QuestionWord-default-cont")));
			fnGetNonTerminal ("QuestionWord-range").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-QuestionWord").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("QuestionWord-asc")
				)
			);

		   

			// The Chapter rules sit between Part and Question. They can be preceded by a Part
			// number and can descend into Question numbers.
			fnGetNonTerminal ("next-Chapter").AddProduction (CreateProduction (fnGetElement ("anchored-range")));
			fnGetNonTerminal ("next-Chapter").AddProduction (CreateProduction (fnGetElement ("Chapter-range")));

			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-Chapter-ending").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-Chapter").Transform (GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal ("more-Chapter-ending").AddProduction (CreateProduction (fnGetElement ("undefined").AsOptional (GrammarParsingResult.Empty)));
			// Guarded five-argument production. If it is null, Chapter-ending-cont is empty, and
			// so is the first alternative of Chapter-default-ending-cont.
			var productionOrNull5 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("more-Chapter-ending").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull5 != null)
				fnGetNonTerminal ("Chapter-ending-cont").AddProduction (productionOrNull5);
			// if this isn't a reference type, just a basic range type, every element needs avaliability
			fnGetNonTerminal ("Chapter-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("Chapter-ending-cont")));       
			// Through these alternatives Chapter-ending-asc continues into a question ending.
			// Within Chapter-ending's third alternative, "3.4.7" fills end-field1, end-field2 and
			// end-field3 with 3, 4 and 7.
			fnGetNonTerminal ("Chapter-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-Y-separator"), fnGetElement ("Question-ending-asc")));
			fnGetNonTerminal ("Chapter-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("QuestionWord-ending-asc")));
			// desc-from-Chapter-ending is the Part prefix on the end side: an end Part number
			// followed by a level separator.
			fnGetNonTerminal ("desc-from-Chapter-ending").AddProduction (CreateProduction (fnGetElement ("end-Part-default"), fnGetElement ("X-Y-separator")));
			fnGetNonTerminal ("Chapter-ending-asc").AddProduction (CreateProduction (fnGetElement ("end-Chapter-default"), fnGetElement ("Chapter-default-ending-cont")));

			// ending supports references
			fnGetNonTerminal ("Chapter-ending").AddProduction (CreateProduction (fnGetElement ("anchored-ending")));
			// This alternative is a bare chapter end number with an optional list continuation and
			// no descent into questions. It too is added only when the overload returns a
			// production.
			var productionOrNull6 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("end-Chapter-default"), fnGetElement ("more-Chapter-ending").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull6 != null)
				fnGetNonTerminal ("Chapter-ending").AddProduction (productionOrNull6);
			// The third alternative requires the Part prefix and then allows descent through
			// Chapter-ending-asc.
			fnGetNonTerminal ("Chapter-ending").AddProduction (CreateProduction (fnGetElement ("desc-from-Chapter-ending"), fnGetElement ("Chapter-ending-asc")));
			// or a basic type that can range
			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-Chapter").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-Chapter").Transform (GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal ("more-Chapter").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));        
			fnGetNonTerminal ("more-Chapter").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Chapter-ending")));        
			// After a dash, a chapter range may also close on a preface-question ending, bare or
			// led by a keyword, as well as on the chapter and anchored endings.
			fnGetNonTerminal ("more-Chapter").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("PrefaceQuestion-ending")));        
			fnGetNonTerminal ("more-Chapter").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("PrefaceQuestionWord-ending")));        
			

			var productionOrNull7 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("more-Chapter").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull7 != null)
				fnGetNonTerminal ("Chapter-cont").AddProduction (productionOrNull7);
			// if this isn't a reference type, just a basic range type, every element needs avaliability
			fnGetNonTerminal ("Chapter-default-cont").AddProduction (CreateProduction (fnGetElement ("Chapter-cont")));
			// Chapter-default-cont descends into Question-asc after a level separator, or into
			// QuestionWord-asc after whitespace or a comma with whitespace.
			fnGetNonTerminal ("Chapter-default-cont").AddProduction (CreateProduction (fnGetElement ("X-Y-separator"), fnGetElement ("Question-asc")));
			fnGetNonTerminal ("Chapter-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("QuestionWord-asc")));

			// desc-from-Chapter is the start-side Part prefix: a start Part number and a level
			// separator.
			fnGetNonTerminal ("desc-from-Chapter").AddProduction (CreateProduction (fnGetElement ("start-Part-default"), fnGetElement ("X-Y-separator")));
			fnGetNonTerminal ("Chapter-asc").AddProduction (CreateProduction (fnGetElement ("start-Chapter-default"), fnGetElement ("Chapter-default-cont")));

			// will support things like 1.2.3, 5.1.2-8.3
			var productionOrNull8 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("start-Chapter-default"), fnGetElement ("more-Chapter").AsOptional (GrammarParsingResult.Empty) });
			// Chapter-range is either a bare chapter start with an optional continuation (added
			// only if the overload returns a production) or a Part prefix followed by Chapter-asc.
			// In the second form, "3.4" sets start-field1 to 3 and start-field2 to 4.
			if (productionOrNull8 != null)
				fnGetNonTerminal ("Chapter-range").AddProduction (productionOrNull8);
			fnGetNonTerminal ("Chapter-range").AddProduction (CreateProduction (fnGetElement ("desc-from-Chapter"), fnGetElement ("Chapter-asc")));
			fnGetNonTerminal ("ChapterWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("Chapter-ending-asc")));
			// ChapterWord endings may be preceded by an end Part number and a word separator, then
			// the chapter keyword, whitespace and Chapter-ending-asc.
			fnGetNonTerminal ("desc-from-ChapterWord-ending").AddProduction (CreateProduction (fnGetElement ("end-Part-default"), fnGetElement ("X-YWord-separator")));
			fnGetNonTerminal ("ChapterWord-ending-asc").AddProduction (CreateProduction (fnGetElement ("ChapterWord-default"), fnGetElement ("ChapterWord-default-ending-cont")));
			fnGetNonTerminal ("ChapterWord-ending").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-ChapterWord-ending").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("ChapterWord-ending-asc")
				)
			);
			fnGetNonTerminal ("ChapterWord-default-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("Chapter-asc")));
			// Start-side mirror: an optional Part start number and word separator before the
			// chapter keyword.
			fnGetNonTerminal ("desc-from-ChapterWord").AddProduction (CreateProduction (fnGetElement ("start-Part-default"), fnGetElement ("X-YWord-separator")));
			fnGetNonTerminal ("ChapterWord-asc").AddProduction (CreateProduction (fnGetElement ("ChapterWord-default"), fnGetElement ("ChapterWord-default-cont")));
			fnGetNonTerminal ("ChapterWord-range").AddProduction (
				CreateProduction (
					fnGetElement ("desc-from-ChapterWord").AsOptional (GrammarParsingResult.Empty),
					fnGetElement ("ChapterWord-asc")
				)
			);

			//********** PART TYPE ************

			fnGetNonTerminal ("next-Part").AddProduction (CreateProduction (fnGetElement ("anchored-range")));
			// The Part rules form the outermost numeric level. They have no desc-from prefix of
			// their own and descend into Chapter forms.
			fnGetNonTerminal ("next-Part").AddProduction (CreateProduction (fnGetElement ("Part-range")));

			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-Part-ending").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-Part").Transform (GrammarParsingResult.AsNext)));
			}
			fnGetNonTerminal ("more-Part-ending").AddProduction (CreateProduction (fnGetElement ("undefined").AsOptional (GrammarParsingResult.Empty)));
			// Guarded like the Chapter version. If null is returned, Part-ending-cont and the
			// first alternative of Part-default-ending-cont stay empty.
			var productionOrNull9 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("more-Part-ending").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull9 != null)
				fnGetNonTerminal ("Part-ending-cont").AddProduction (productionOrNull9);
			// if this isn't a reference type, just a basic range type, every element needs avaliability
			fnGetNonTerminal ("Part-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("Part-ending-cont")));       
			// Part endings descend into a chapter ending after a level separator, or into a
			// ChapterWord ending after a word separator.
			fnGetNonTerminal ("Part-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-Y-separator"), fnGetElement ("Chapter-ending-asc")));
			fnGetNonTerminal ("Part-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("ChapterWord-ending-asc")));
			fnGetNonTerminal ("Part-ending-asc").AddProduction (CreateProduction (fnGetElement ("end-Part-default"), fnGetElement ("Part-default-ending-cont")));

			// ending supports references
			fnGetNonTerminal ("Part-ending").AddProduction (CreateProduction (fnGetElement ("Part-ending-asc")));
			if (parseType != ParseType.None) {
				fnGetNonTerminal ("more-Part").AddProduction (CreateProduction (fnGetElement ("list-separator"), fnGetElement ("next-Part").Transform (GrammarParsingResult.AsNext)));
			}
			
			fnGetNonTerminal ("more-Part").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("anchored-ending")));        
			// After a dash, a part range may close on an anchored ending or on another
			// Part-ending.
			fnGetNonTerminal ("more-Part").AddProduction (CreateProduction (fnGetElement ("range-separator"), fnGetElement ("Part-ending")));        

			// Guarded five-argument production feeding Part-cont.
			var productionOrNull10 = CreateProduction (parseType, null, 0, null, new [] { fnGetElement ("more-Part").AsOptional (GrammarParsingResult.Empty) });
			if (productionOrNull10 != null)
				fnGetNonTerminal ("Part-cont").AddProduction (productionOrNull10);
			// if this isn't a reference type, just a basic range type, every element needs avaliability
			fnGetNonTerminal ("Part-default-cont").AddProduction (CreateProduction (fnGetElement ("Part-cont")));
			fnGetNonTerminal ("Part-default-cont").AddProduction (CreateProduction (fnGetElement ("X-Y-separator"), fnGetElement ("Chapter-asc")));
			fnGetNonTerminal ("Part-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("ChapterWord-asc")));
			// Part-asc is the usual start of a full numeric trace. For "5.1.2-8.3", it reads
			// start-Part 5, a period, Chapter-asc 1, a period, Question-asc 2, then more-Question
			// with the dash and the ending 8.3. This leaves start fields 5, 1 and 2, with
			// end-field2 8 and end-field3 3.
			fnGetNonTerminal ("Part-asc").AddProduction (CreateProduction (fnGetElement ("start-Part-default"), fnGetElement ("Part-default-cont")));

			// will support things like 1.2.3, 5.1.2-8.3
			fnGetNonTerminal ("Part-range").AddProduction (CreateProduction (fnGetElement ("Part-asc")));
			// PartWord forms put the part keyword and whitespace before a Part number and then
			// follow the bare Part rules.
			fnGetNonTerminal ("PartWord-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("Part-ending-asc")));
			fnGetNonTerminal ("PartWord-ending-asc").AddProduction (CreateProduction (fnGetElement ("PartWord-default"), fnGetElement ("PartWord-default-ending-cont")));
			fnGetNonTerminal ("PartWord-ending").AddProduction (CreateProduction (fnGetElement ("PartWord-ending-asc")));
			fnGetNonTerminal ("PartWord-default-cont").AddProduction (CreateProduction (fnGetElement ("XWord-Y-separator"), fnGetElement ("Part-asc")));
			fnGetNonTerminal ("PartWord-asc").AddProduction (CreateProduction (fnGetElement ("PartWord-default"), fnGetElement ("PartWord-default-cont")));
			fnGetNonTerminal ("PartWord-range").AddProduction (CreateProduction (fnGetElement ("PartWord-asc")));

			// .....TITLE TYPE .........
			fnGetNonTerminal ("Title-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PrefaceWord-ending-asc")));
			// A title ending continues after a word separator into a preface ending, a bare Part
			// ending or a Part ending led by a keyword.
			fnGetNonTerminal ("Title-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("Part-ending-asc")));
			fnGetNonTerminal ("Title-default-ending-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PartWord-ending-asc")));
			fnGetNonTerminal ("Title-ending-asc").AddProduction (CreateProduction (fnGetElement ("Title-default"), fnGetElement ("Title-default-ending-cont")));
			fnGetNonTerminal ("Title-ending").AddProduction (CreateProduction (fnGetElement ("Title-ending-asc")));
			// A title keyword must be followed by a word separator and one of three starts: a
			// preface keyword, a bare Part number or a part keyword. Title-asc has no alternative
			// for the keyword on its own.
			fnGetNonTerminal ("Title-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PrefaceWord-asc")));
			fnGetNonTerminal ("Title-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("Part-asc")));
			fnGetNonTerminal ("Title-default-cont").AddProduction (CreateProduction (fnGetElement ("X-YWord-separator"), fnGetElement ("PartWord-asc")));
			fnGetNonTerminal ("Title-asc").AddProduction (CreateProduction (fnGetElement ("Title-default"), fnGetElement ("Title-default-cont")));
			fnGetNonTerminal ("Title-range").AddProduction (CreateProduction (fnGetElement ("Title-asc")));

			//**********Determination of Data Type *****************

			var productionOrNull11 = CreateProduction (parseType, 80, 80, null, new [] { fnGetElement ("PrefaceWord-range") });
			// The detect alternatives built with the overload and the arguments 80, 80 and null
			// are added only when it returns a production. The external-anchored-range alternative
			// is added unconditionally, so detect always has at least that one.
			if (productionOrNull11 != null)
				fnGetNonTerminal ("detect").AddProduction (productionOrNull11);
			var productionOrNull12 = CreateProduction (parseType, 80, 80, null, new [] { fnGetElement ("Part-range") });
			if (productionOrNull12 != null)
				fnGetNonTerminal ("detect").AddProduction (productionOrNull12);
			var productionOrNull13 = CreateProduction (parseType, 80, 80, null, new [] { fnGetElement ("PartWord-range") });
			if (productionOrNull13 != null)
				fnGetNonTerminal ("detect").AddProduction (productionOrNull13);
			fnGetNonTerminal ("detect").AddProduction (CreateProduction (fnGetElement ("external-anchored-range")));

			//**********Parsing *****************
			fnGetNonTerminal ("parse-none").AddProduction (CreateProduction (fnGetElement ("detect")));

			// ****** PARSING THIS RELATION TYPE
			fnGetNonTerminal ("parse-data-type").AddProduction (CreateProduction (fnGetElement ("external-anchored-range")));
			// parse-data-type offers the four outermost forms: led by a title, led by a preface
			// keyword, a bare Part range and led by a part keyword. These use the plain
			// CreateProduction overload, so none of them can be dropped.
			fnGetNonTerminal ("parse-data-type").AddProduction (CreateProduction (fnGetElement ("PrefaceWord-range")));
			fnGetNonTerminal ("parse-data-type").AddProduction (CreateProduction (fnGetElement ("Part-range")));
			fnGetNonTerminal ("parse-data-type").AddProduction (CreateProduction (fnGetElement ("PartWord-range")));

			// ******* BELOW ARE CALIRFICATION STATES WHICH ARE INDEPENDANT OF THE MODELS BY WHICH RELATION TYPES ARE PARSED
			// *** ALL FIELD ****
			fnGetNonTerminal ("parse-level0-anchors").AddProduction (CreateProduction (fnGetElement ("external-anchored-range")));
			// parse-level0 admits only the forms that start at the outermost level, each either
			// led by a keyword or anchored to a title.
			fnGetNonTerminal ("parse-level0-anchors").AddProduction (CreateProduction (fnGetElement ("PartWord-range")));
			fnGetNonTerminal ("parse-level0-anchors").AddProduction (CreateProduction (fnGetElement ("PrefaceWord-range")));
			// Each deeper parse-level builds its -anchors rule from the previous level's anchors
			// and adds one more keyword form, so keyword-led coverage only widens from level to
			// level.
			fnGetNonTerminal ("parse-level0").AddProduction (CreateProduction (fnGetElement ("parse-level0-anchors")));


			// ********* SEMI FIELD ***********
			fnGetNonTerminal ("parse-level1-anchors").AddProduction (CreateProduction (fnGetElement ("parse-level0-anchors")));
			fnGetNonTerminal ("parse-level1-anchors").AddProduction (CreateProduction (fnGetElement ("ChapterWord-range")));
			fnGetNonTerminal ("parse-level1").AddProduction (CreateProduction (fnGetElement ("parse-level1-anchors")));
			// Bare numeric ranges are not carried down the chain: Part-range is listed directly in
			// parse-level1 but not in parse-level2 or parse-level3.
			fnGetNonTerminal ("parse-level1").AddProduction (CreateProduction (fnGetElement ("Part-range")));
	   
			// ********** WIDE FIELD ********

			fnGetNonTerminal ("parse-level2-anchors").AddProduction (CreateProduction (fnGetElement ("parse-level1-anchors")));
			// Level 2 adds the question keyword to the anchors.
			fnGetNonTerminal ("parse-level2-anchors").AddProduction (CreateProduction (fnGetElement ("QuestionWord-range")));
			fnGetNonTerminal ("parse-level2").AddProduction (CreateProduction (fnGetElement ("parse-level2-anchors")));
			// Level 2's bare numeric entries are Chapter-range, PrefaceQuestion-range and
			// PrefaceQuestionWord-range.
			fnGetNonTerminal ("parse-level2").AddProduction (CreateProduction (fnGetElement ("Chapter-range")));
			fnGetNonTerminal ("parse-level2").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestion-range")));
			fnGetNonTerminal ("parse-level2").AddProduction (CreateProduction (fnGetElement ("PrefaceQuestionWord-range")));

			// parse-level3-anchors adds nothing beyond parse-level2-anchors.
			fnGetNonTerminal ("parse-level3-anchors").AddProduction (CreateProduction (fnGetElement ("parse-level2-anchors")));

			fnGetNonTerminal ("parse-level3").AddProduction (CreateProduction (fnGetElement ("parse-level3-anchors")));
			// Question-range is the only bare entry at level 3, which makes this the one level
			// where a plain question number such as 5.1.2 is accepted.
			fnGetNonTerminal ("parse-level3").AddProduction (CreateProduction (fnGetElement ("Question-range")));


			// The returned dictionary holds every element created along the way, including names
			// that were only referenced through fnGetElement and never given a production here.
			return dictElements;
		}


	} 
}
