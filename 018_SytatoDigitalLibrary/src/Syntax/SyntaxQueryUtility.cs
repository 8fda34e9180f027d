/*
 * Converts syntax queries between an object tree, an XML form, and query text produced by an
 * embedded XSLT stylesheet. CreateQuery reads the XML through ProcessChildNodes, which recursively
 * turns object, feature-group, feature, reference-range and display-info elements into
 * SyntaxQuery, SyntaxQueryObject, SyntaxFeatureGroup and SyntaxFeature instances. QueryToXml
 * writes the same tree back out through WriteObjects and WriteFeatureGroups, mapping enums and
 * booleans to the attribute strings the reader expects. QueryToMql chains the steps: it serializes
 * the query, expands each unordered object into a wrapped OR of all orderings of its children, and
 * runs the stylesheet over the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.To;

namespace Sytato.DigitalLibrary.Syntax
{
	/// <summary>
	/// Holds no mutable state: its fields are constant strings, the public id string and the
	/// logger, and all members are static.
	/// </summary>
	public static class SyntaxQueryUtility
	{
		/// <summary>
		/// Maps an operator attribute string to the enum with exact, case-sensitive matching. Null,
		/// "matches" and any unlisted string fall through to Equals, so reading never fails on an
		/// operator. "ne" and "hasnot" both become NotEquals, so the list or non-list spelling is
		/// lost on read. SyntaxFeatureOperatorToEmdrosOperator rebuilds it on write from the object
		/// type's feature definitions.
		/// </summary>
		public static SyntaxFeatureOperator EmdrosOperatorToSyntaxFeatureOperator( string strEmdrosOperator )
		{
			switch( strEmdrosOperator )
			{
				case "gt":
					return SyntaxFeatureOperator.GreaterThan;

				case "lt":
					return SyntaxFeatureOperator.LessThan;

				case "ne":
				case "hasnot":
					return SyntaxFeatureOperator.NotEquals;

				// these operators really shouldn't be equals, but historically we haven't
				// supported the "has" or "in" operators and that was handled by the default case. For now,
				// just keep these here to maintain the prior behavior and not blow up on "has" or "in' operators
				case "eq":
				case "has":
				case "in":
					return SyntaxFeatureOperator.Equals;
			}

			// Reached for null and for any string not matched above.
			return SyntaxFeatureOperator.Equals;
		}

		/// <summary>
		/// These element names are shared by the reader, the writer and the stylesheet. The
		/// stylesheet matches the same names as literals, so renaming a constant without editing
		/// the stylesheet would stop objects and features from producing query text.
		/// </summary>
		internal const string SyntaxQueryRootElementName = "zenmevio-syntax-database-query";
		private const string c_strSyntaxQueryQueryElementName = "query";
		private const string c_strSyntaxQueryObjectElementName = "object";
		private const string c_strSyntaxQueryFeatureGroupElementName = "feature-group";
		private const string c_strSyntaxQueryFeatureElementName = "feature";

		public static readonly string CommerceId = "{AFF9B539-A7D8-4A3E-A704-B17558AF7645}";

		/// <summary>
		/// Named after this class; used for the debug dump of generated query text and for the
		/// warning when unordered expansion runs out of memory.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger( typeof( SyntaxQueryUtility ).Name );

		/// <summary>
		/// Stylesheet with text output. The query element becomes SELECT ALL OBJECTS, an optional
		/// IN search-range, WHERE, the object blocks and GO. Each object becomes a bracketed block
		/// of its type with AS id when repeat is once, FOCUS, FIRST or LAST, and self-inequality
		/// checks against same-typed ancestors. It also gets Parents HAS for immediate objects,
		/// parenthesized feature conditions, agreement conditions after its children, and a repeat
		/// suffix. Values of eq, in and has join with OR, while ne, lt and gt join with AND.
		/// Hyphens become underscores, so part-of-speech = noun is emitted as part_of_speech =
		/// noun.
		/// </summary>
		private const string c_strXmlToMqlXslt =
"<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n" +
"\r\n" +
"<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">\r\n" +
"	\r\n" +
"	<xsl:output encoding=\"UTF-8\" method=\"text\" />\r\n" +
"	\r\n" +
"	<xsl:template match=\"query\">\r\n" +
"		<xsl:text>SELECT ALL OBJECTS </xsl:text>\r\n" +
"		<xsl:if test=\"@search-range\">\r\n" +
"			<xsl:text>IN </xsl:text>\r\n" +
"			<xsl:value-of select=\"@search-range\" />\r\n" +
"			<xsl:text> </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:text>WHERE</xsl:text>\r\n" +
"		<xsl:apply-templates />\r\n" +
"		<xsl:text>GO&#13;</xsl:text>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Anything operator -->\r\n" +
"	<xsl:template match=\"object[@type = 'operator:anything']\">\r\n" +
"		<xsl:text>..</xsl:text>\r\n" +
"		<xsl:if test=\"@limit-min and @limit-max\">\r\n" +
"			<xsl:text> BETWEEN </xsl:text>\r\n" +
"			<xsl:value-of select=\"@limit-min\" />\r\n" +
"			<xsl:text> AND </xsl:text>\r\n" +
"			<xsl:value-of select=\"@limit-max\" />\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:text>&#13;</xsl:text>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Or operator -->\r\n" +
"	<xsl:template match=\"object[@type='operator:or']\">\r\n" +
"		<xsl:text>&#13;OR&#13;</xsl:text>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<xsl:template match=\"object[@type='wrap']\">\r\n" +
"		<xsl:text>&#13;[ </xsl:text>\r\n" +
"		<xsl:apply-templates />\r\n" +
"		<xsl:text>]</xsl:text>\r\n" +
"		\r\n" +
"		<xsl:choose>\r\n" +
"			<xsl:when test=\"@repeat = 'any'\">\r\n" +
"				<xsl:text>*</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"@repeat = 'min'\">\r\n" +
"				<xsl:text>* {</xsl:text>\r\n" +
"				<xsl:value-of select=\"@repeat-min\" />\r\n" +
"				<xsl:text>}</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"@repeat = 'zeroormore'\">\r\n" +
"				<xsl:text>* {0-1}</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"@repeat = 'min-max'\">\r\n" +
"				<xsl:text>* {</xsl:text>\r\n" +
"				<xsl:value-of select=\"@repeat-min\" />\r\n" +
"				<xsl:text>-</xsl:text>\r\n" +
"				<xsl:value-of select=\"@repeat-max\" />\r\n" +
"				<xsl:text>}</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"		</xsl:choose>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Gap -->\r\n" +
"	<xsl:template match=\"object[@type='gap']\">\r\n" +
"		<xsl:text>&#13;[GAP</xsl:text>\r\n" +
"		<xsl:if test=\"@required = 'false'\">\r\n" +
"			<xsl:text>?</xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:choose>\r\n" +
"			<xsl:when test=\"@focus =	'true'\">\r\n" +
"				<xsl:text>`</xsl:text>\r\n" +
"				<xsl:value-of select=\"@id\" />\r\n" +
"				<xsl:text>focus </xsl:text>\r\n" +
"				<xsl:text>FOCUS </xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:otherwise>\r\n" +
"				<xsl:text> RETRIEVE </xsl:text>\r\n" +
"			</xsl:otherwise>\r\n" +
"		</xsl:choose>\r\n" +
"		<xsl:apply-templates />\r\n" +
"		<xsl:text>]</xsl:text>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Disambiguation: this is necessary whenever an embedded\r\n" +
"	term has the same type as its parent -->\r\n" +
"	<xsl:template name=\"disambiguation\">\r\n" +
"		<xsl:param name=\"position\" />\r\n" +
"		<xsl:text>(self &lt;&gt; </xsl:text>\r\n" +
"		<xsl:value-of select=\"$position/../@id\" />\r\n" +
"		<xsl:text>.self) </xsl:text>\r\n" +
"		<xsl:if test=\"$position/../@type = $position/../../@type\">\r\n" +
"			<xsl:text>AND </xsl:text>\r\n" +
"			<xsl:call-template name=\"disambiguation\">\r\n" +
"				<xsl:with-param name=\"position\" select=\"$position/..\" />\r\n" +
"			</xsl:call-template>\r\n" +
"		</xsl:if>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- objects -->\r\n" +
"	<xsl:template match=\"object\">\r\n" +
"		<xsl:if test=\"@notexist =	'true'\">\r\n" +
"			<xsl:text>NOTEXISTS </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:text>&#13;[</xsl:text>\r\n" +
"		<xsl:value-of select=\"@type\" />\r\n" +
"		<xsl:if test=\"@focus = 'true'\">\r\n" +
"			<xsl:text>`</xsl:text>\r\n" +
"			<xsl:value-of select=\"@id\" />\r\n" +
"			<xsl:text>focus</xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:text> </xsl:text>\r\n" +
"		\r\n" +
"		<xsl:if test=\"@repeat =	'once'\">\r\n" +
"			<xsl:text>AS </xsl:text>\r\n" +
"			<xsl:value-of select=\"@id\" />\r\n" +
"			<xsl:text> </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:if test=\"@focus = 'true'\">\r\n" +
"			<xsl:text>FOCUS </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:if test=\"../@id and ancestor::object[@id and not(@type = 'wrap')] and not(ancestor::object[@id and not(@type = 'wrap')][1]/@type = 'gap' or ancestor::object[@id and not(@type = 'wrap')][1]/@type = 'unordered')\">\r\n" +
"			<xsl:choose>\r\n" +
"				<xsl:when test=\"@firstlast = 'first'\">\r\n" +
"					<xsl:text>FIRST </xsl:text>\r\n" +
"				</xsl:when>\r\n" +
"				<xsl:when test=\"@firstlast = 'last'\">\r\n" +
"					<xsl:text>LAST </xsl:text>\r\n" +
"				</xsl:when>\r\n" +
"				<xsl:when test=\"@firstlast = 'only'\">\r\n" +
"					<xsl:text>FIRST AND LAST </xsl:text>\r\n" +
"				</xsl:when>\r\n" +
"			</xsl:choose>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:if test=\"@type = ../@type\">\r\n" +
"			<xsl:call-template name=\"disambiguation\">\r\n" +
"				<xsl:with-param name=\"position\" select=\".\" />\r\n" +
"			</xsl:call-template>\r\n" +
"			<xsl:if test=\"feature-group//feature[@agreement != 'true' or not(@agreement)]/value\">\r\n" +
"				<xsl:text> AND </xsl:text>\r\n" +
"			</xsl:if>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:if test=\"@immediate = 'true' and ancestor::object[@id and not(@type = 'gap' or @type = 'unordered' or @type = 'wrap')]\">\r\n" +
"			<xsl:if test=\"not(feature-group//feature/value) and @type = ../@type\">\r\n" +
"				<xsl:text>AND </xsl:text>\r\n" +
"			</xsl:if>\r\n" +
"			<xsl:text>(Parents HAS </xsl:text>\r\n" +
"			<xsl:value-of select=\"(ancestor::object[@id and not(@type = 'gap' or @type = 'unordered' or @type = 'wrap')])[last()]/@id\" />\r\n" +
"			<xsl:text>.self) </xsl:text>\r\n" +
"			<xsl:if test=\"feature-group//feature[@agreement != 'true' or not(@agreement)]/value\">\r\n" +
"				<xsl:text>AND </xsl:text>\r\n" +
"			</xsl:if>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:apply-templates />\r\n" +
"		\r\n" +
"		<!-- Handle agreement rules; these are kind of difficult because an agreement rule cannot refer to a term that hasn't been declared yet -->\r\n" +
"		<xsl:variable name=\"this\" select=\".\" />\r\n" +
"		<xsl:for-each select=\"((preceding::object|ancestor::object)/feature-group//feature[@agreement = 'true' and substring-before(value, '.') = $this/@id])|feature-group//feature[@agreement = 'true' and substring-before(value, '.') = (preceding::object|ancestor::object)/@id]\">\r\n" +
"			<xsl:if test=\"position() != 1 or $this/feature-group//feature[@agreement != true or not(@agreement)]/value or ($this/@immediate = 'true' and ($this/../@id and not($this/../@type = 'gap'))) or $this/@type = $this/../@type\" >\r\n" +
"				<xsl:text> AND </xsl:text>\r\n" +
"			</xsl:if>\r\n" +
"			<xsl:if test=\"@operator = 'hasnot'\">\r\n" +
"				<xsl:text>NOT </xsl:text>\r\n" +
"			</xsl:if>\r\n" +
"			<xsl:value-of select=\"translate(@name, '-', '_')\" />\r\n" +
"			<xsl:choose>\r\n" +
"				<xsl:when test=\"@operator = 'eq' or @operator = 'in'\">\r\n" +
"					<xsl:text> = </xsl:text>\r\n" +
"				</xsl:when>\r\n" +
"				<xsl:when test=\"@operator = 'matches'\">\r\n" +
"					<xsl:text> ~ </xsl:text>\r\n" +
"				</xsl:when>\r\n" +
"				<xsl:when test=\"@operator = 'ne'\">\r\n" +
"					<xsl:text> &lt;&gt; </xsl:text>\r\n" +
"				</xsl:when>\r\n" +
"				<xsl:otherwise>\r\n" +
"					<xsl:text> HAS </xsl:text>\r\n" +
"				</xsl:otherwise>\r\n" +
"			</xsl:choose>\r\n" +
"			<xsl:choose>\r\n" +
"				<xsl:when test=\"substring-before(value, '.') = $this/@id\">\r\n" +
"					<xsl:value-of select=\"ancestor::object[1]/@id\" />\r\n" +
"					<xsl:text>.</xsl:text>\r\n" +
"					<xsl:value-of select=\"translate(substring-after(value, '.'), '-', '_')\" />\r\n" +
"				</xsl:when>\r\n" +
"				<xsl:otherwise>\r\n" +
"					<xsl:value-of select=\"translate(value, '-', '_')\" />\r\n" +
"				</xsl:otherwise>\r\n" +
"			</xsl:choose>\r\n" +
"		</xsl:for-each>\r\n" +
"		\r\n" +
"		<xsl:text>]</xsl:text>\r\n" +
"		\r\n" +
"		<xsl:choose>\r\n" +
"			<xsl:when test=\"@repeat = 'any'\">\r\n" +
"				<xsl:text>*</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"@repeat = 'min'\">\r\n" +
"				<xsl:text>* {</xsl:text>\r\n" +
"				<xsl:value-of select=\"@repeat-min\" />\r\n" +
"				<xsl:text>}</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"@repeat = 'zeroormore'\">\r\n" +
"				<xsl:text>* {0-1}</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"@repeat = 'min-max'\">\r\n" +
"				<xsl:text>* {</xsl:text>\r\n" +
"				<xsl:value-of select=\"@repeat-min\" />\r\n" +
"				<xsl:text>-</xsl:text>\r\n" +
"				<xsl:value-of select=\"@repeat-max\" />\r\n" +
"				<xsl:text>}</xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"		</xsl:choose>\r\n" +
"		\r\n" +
"		<xsl:text>&#13;</xsl:text>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Feature groups -->\r\n" +
"	<xsl:template match=\"feature-group[descendant::feature[value and (not(@agreement) or @agreement != 'true')]]\">\r\n" +
"		<xsl:if test=\"../@connector and (preceding-sibling::feature[@agreement != 'true' or not(@agreement)] or preceding-sibling::feature-group[descendant::feature[value and (not(@agreement) or @agreement != 'true')]])\">\r\n" +
"			<xsl:text> </xsl:text>\r\n" +
"			<xsl:value-of select=\"../@connector\" />\r\n" +
"			<xsl:text> </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		\r\n" +
"		<xsl:text>(</xsl:text>\r\n" +
"		<xsl:apply-templates />\r\n" +
"		<xsl:text>)</xsl:text>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Individual features -->\r\n" +
"	<xsl:template match=\"feature[value and (@agreement != 'true' or not(@agreement))]\">\r\n" +
"		<xsl:if test=\"../@connector and (preceding-sibling::feature[@agreement != 'true' or not(@agreement)] or preceding-sibling::feature-group[descendant::feature[value and (not(@agreement) or @agreement != 'true')]])\">\r\n" +
"			<xsl:text> </xsl:text>\r\n" +
"			<xsl:value-of select=\"../@connector\" />\r\n" +
"			<xsl:text> </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:if test=\"count(value) != 0\">\r\n" +
"			<xsl:text>(</xsl:text>\r\n" +
"			<xsl:apply-templates />\r\n" +
"			<xsl:text>)</xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Feature value with equal or in operator -->\r\n" +
"	<xsl:template match=\"value[../@operator = 'eq' or ../@operator = 'matches' or ../@operator = 'in' and (../@agreement != 'true' or not(../@agreement))]\">\r\n" +
"		<xsl:if test=\"position() != 1\">\r\n" +
"			<xsl:text> OR </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:value-of select=\"translate(../@name, '-', '_')\" />\r\n" +
"		<xsl:choose>\r\n" +
"			<xsl:when test=\"../@operator = 'eq' or ../@operator = 'in' \">\r\n" +
"				<xsl:text> = </xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"			<xsl:when test=\"../@operator = 'matches' \">\r\n" +
"				<xsl:text> ~ </xsl:text>\r\n" +
"			</xsl:when>\r\n" +
"		</xsl:choose>\r\n" +
"		<xsl:value-of select=\"translate(., '-', '_')\" />\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Feature value with not equal operator -->\r\n" +
"	<xsl:template match=\"value[../@operator = 'ne' and (../@agreement != 'true' or not(../@agreement))]\">\r\n" +
"		<xsl:if test=\"position() != 1\">\r\n" +
"			<xsl:text> AND </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:value-of select=\"translate(../@name, '-', '_')\" />\r\n" +
"		<xsl:text> &lt;&gt; </xsl:text>\r\n" +
"		<xsl:value-of select=\"translate(., '-', '_')\" />\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Feature value with less than operator -->\r\n" +
"	<xsl:template match=\"value[../@operator = 'lt' and (../@agreement != 'true' or not(../@agreement))]\">\r\n" +
"		<xsl:if test=\"position() != 1\">\r\n" +
"			<xsl:text> AND </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:value-of select=\"translate(../@name, '-', '_')\" />\r\n" +
"		<xsl:text> &lt; </xsl:text>\r\n" +
"		<xsl:value-of select=\"translate(., '-', '_')\" />\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Feature value with greater than operator -->\r\n" +
"	<xsl:template match=\"value[../@operator = 'gt' and (../@agreement != 'true' or not(../@agreement))]\">\r\n" +
"		<xsl:if test=\"position() != 1\">\r\n" +
"			<xsl:text> AND </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:value-of select=\"translate(../@name, '-', '_')\" />\r\n" +
"		<xsl:text> &gt; </xsl:text>\r\n" +
"		<xsl:value-of select=\"translate(., '-', '_')\" />\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!-- Feature value with has operator	-->\r\n" +
"	<xsl:template match=\"value[../@operator = 'has' and (../@agreement != 'true' or not(../@agreement))]\">\r\n" +
"		<xsl:if test=\"position() != 1\">\r\n" +
"			<xsl:text> OR </xsl:text>\r\n" +
"		</xsl:if>\r\n" +
"		<xsl:value-of select=\"translate(../@name, '-', '_')\" />\r\n" +
"		<xsl:text> HAS </xsl:text>\r\n" +
"		<xsl:value-of select=\"translate(., '-', '_')\" />\r\n" +
"	</xsl:template>\r\n" +
"	\r\n" +
"	<!--Stuff we want to ignore (because if we ignore it, it goes away) -->\r\n" +
"	<xsl:template match=\"value[../@agreement = 'true']\"></xsl:template>\r\n" +
"	<xsl:template match=\"query-tree-cache\"></xsl:template>\r\n" +
"	<xsl:template match=\"term-options-cache\"></xsl:template>\r\n" +
"	<xsl:template match=\"display-info\"></xsl:template>\r\n" +
"</xsl:stylesheet>";

		/// <summary>
		/// Appends every ordering of the first nMax elements of aObjects to listPermutations. It
		/// swaps each candidate into position nLevel, then recurses on the next position. For [A,
		/// B, C] from level 0 the output order is ABC, ACB, BAC, BCA, CBA, CAB, so n elements yield
		/// n! lists. Only element references are rearranged; the XElements themselves are shared by
		/// every list.
		/// </summary>
		private static void GeneratePermutations( XElement[] aObjects, List<List<XElement>> listPermutations, int nLevel, int nMax )
		{
			if( nLevel < nMax )
			{
				for( int i = nLevel; i < nMax; ++i )
				{
					// Each branch swaps in its own copy, so a swap never leaks into sibling
					// branches or back into the caller's array.
					XElement[] aCopy = new XElement[aObjects.Length];
					aObjects.CopyTo( aCopy, 0 );

					aCopy[nLevel] = aCopy[i];
					aCopy[i] = aObjects[nLevel];

					GeneratePermutations( aCopy, listPermutations, nLevel + 1, nMax );
				}
				return;
			}

			// Base case once every position is fixed. With zero elements the first call lands here
			// directly and adds one empty list.
			listPermutations.Add( aObjects.ToList() );
		}

		/// <summary>
		/// Walks the child elements of one XML element and attaches what it finds to parentNode,
		/// whose runtime type decides which elements apply. An element under an unsuitable parent,
		/// such as a feature outside a group, is skipped by continue, which moves the foreach on to
		/// the next child. Unknown element names are ignored. Object and feature-group children
		/// recurse with the newly built node as parent, so the object tree mirrors the XML nesting.
		/// </summary>
		private static void ProcessChildNodes( XmlChildNodeCollection nodes, object parentNode )
		{
			foreach( XmlReader reader in nodes )
			{
				switch( reader.LocalName )
				{
					case "reference-range":
						{
							SyntaxQuery query = parentNode as SyntaxQuery;
							if( query == null )
								continue;

							// Loads each child's dtr attribute as a reference whatever the child
							// element is named. The result replaces any earlier range as a
							// read-only list.
							query.QueryReferenceRange = ( from dtr in XmlUtility.ReadChildNodes( reader ) select DataTypeManager.Instance.LoadReference( dtr.GetAttribute( "dtr" ) ) ).ToList().AsReadOnly();

							break;
						}

					case c_strSyntaxQueryObjectElementName:
						{
							SyntaxQueryNode node = ( parentNode as SyntaxQueryNode );
							if( node == null )
								continue;

							// WriteObjects emits "min-max" for RepeatValue.MinMax. Removing the
							// hyphen lets the case-insensitive enum parse below find MinMax again.
							string strMultiplicity = reader.GetAttribute( "repeat" );
							if( strMultiplicity == "min-max" )
								strMultiplicity = "minmax";

							SyntaxQueryObject.FirstLastValue firstLast;
							SyntaxQueryObject.RepeatValue repeat;

							// Missing or unparsable firstlast and repeat default to Any and Once,
							// and missing numeric attributes read as 0. IsPresent and SkipsLevels
							// are the negations of notexist and immediate, which mirrors how
							// WriteObjects writes them.
							SyntaxQueryObject queryObject = new SyntaxQueryObject( reader.GetAttribute( "name" ), reader.GetAttribute( "id" ) )
							{
								Type = reader.GetAttribute( "type" ),

								IsPresent = !ReadBoolean( reader.GetAttribute( "notexist" ) ),
								Highlight = ReadBoolean( reader.GetAttribute( "focus" ) ),

								FirstLast = EnumUtility.TryParse( reader.GetAttribute( "firstlast" ), CaseSensitivity.IgnoreCase, out firstLast ) ? firstLast : SyntaxQueryObject.FirstLastValue.Any,
								Repeat = EnumUtility.TryParse( strMultiplicity, CaseSensitivity.IgnoreCase, out repeat ) ? repeat : SyntaxQueryObject.RepeatValue.Once,
								RepeatMin = ReadInt( reader.GetAttribute( "repeat-min" ) ),
								RepeatMax = ReadInt( reader.GetAttribute( "repeat-max" ) ),

								SkipsLevels = !ReadBoolean( reader.GetAttribute( "immediate" ) ),
								Limit = reader.GetAttribute( "limit" ),
								LimitMin = ReadInt( reader.GetAttribute( "limit-min" ) ),
								LimitMax = ReadInt( reader.GetAttribute( "limit-max" ) ),

								TextGeneral = reader.GetAttribute( "text-general" ),
								LexemeGeneral = reader.GetAttribute( "lexeme-general" ),
							};

							// Nested objects and feature groups are read into queryObject before
							// it is added to its parent, so the parent receives a fully built
							// subtree.
							using( XmlChildNodeCollection _nodes = XmlUtility.ReadChildNodes( reader ) )
								ProcessChildNodes( _nodes, queryObject );

							node.AddChild( queryObject );

							break;
						}

					case c_strSyntaxQueryFeatureGroupElementName:
						{
							SyntaxFeatureGroup featureGroup;

							SyntaxFeatureGroup parentFeatureGroup = null;
							// A group directly under an object fills that object's existing
							// RootFeatureGroup instead of creating a new group. Because of this,
							// the top-level group's own name and connector attributes are not
							// read.
							if( parentNode is SyntaxQueryObject )
							{
								SyntaxQueryObject queryObject = (SyntaxQueryObject)parentNode;

								featureGroup = queryObject.RootFeatureGroup;
							}
							else if( parentNode is SyntaxFeatureGroup )
							{
								parentFeatureGroup = ( (SyntaxFeatureGroup)parentNode );
								// A nested group is built from its own name and connector
								// attributes.
								featureGroup = new SyntaxFeatureGroup( reader.GetAttribute( "name" ), reader.GetAttribute( "connector" ) );
							}
							else
							{
								// Any other parent type aborts the whole CreateQuery call.
								throw new Exception( "feature group parent node must be either a SyntaxQueryObject OR a SyntaxFeatureGroup" );
							}

							using( XmlChildNodeCollection _nodes = XmlUtility.ReadChildNodes( reader ) )
							{
								ProcessChildNodes( _nodes, featureGroup );

								// Added only after its contents are read. The root group needs no
								// adding because it already belongs to the object.
								if( parentFeatureGroup != null )
									parentFeatureGroup.AddChild( featureGroup );
							}

							break;
						}

					case c_strSyntaxQueryFeatureElementName:
						{
							SyntaxFeatureGroup node = parentNode as SyntaxFeatureGroup;
							if( node == null )
								continue;

							string strName = reader.GetAttribute( "name" );
							string strOperator = reader.GetAttribute( "operator" );
							SyntaxFeatureOperator featureOperator = EmdrosOperatorToSyntaxFeatureOperator(strOperator);
							// Only the exact string "true" sets agreement; a missing attribute or
							// "1" leaves it false.
							bool bAgreement = reader.GetAttribute( "agreement" ) == "true" ? true : false;

							List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
							// Keeps only child elements named value, in document order. A missing
							// label becomes an empty string, so every pair has a non-null key.
							foreach( XmlReader _reader in XmlUtility.ReadChildNodes( reader ) )
							{
								if( _reader.LocalName == "value" )
								{
									string strLabel = _reader.GetAttribute( "label" );
									string strValue = _reader.ReadString();
									values.Add( new KeyValuePair<string, string>( ( strLabel == null ? "" : strLabel ), strValue ) );
								}
							}

							SyntaxFeature feature = new SyntaxFeature( strName, featureOperator, null, null, bAgreement, values );

							node.AddFeature( feature );

							break;
						}

					case "display-info":
						{
							// Only objects carry display info. Of its children only
							// morphology-references is read, and within that only
							// morphology-reference elements, whose text is appended to the
							// object's list.
							if( !( parentNode is SyntaxQueryObject ) )
								continue;

							SyntaxQueryObject node = (SyntaxQueryObject)parentNode;

							foreach( XmlReader _reader in XmlUtility.ReadChildNodes( reader ) )
							{
								switch( _reader.LocalName )
								{
									case "morphology-references":
										{
											foreach( var mr in XmlUtility.ReadChildNodes( _reader ) )
											{
												if( mr.IsStartElement( "morphology-reference" ) == true )
												{
													node.MorphologyReferences.Add( mr.ReadString() );
												}
											}
											break;
										}
								}
							}

							break;
						}
				}
			}
		}

		/// <summary>
		/// A missing or empty attribute means false. Otherwise XmlConvert rules apply: "true", "1",
		/// "false" and "0" are accepted, and other text throws FormatException, which propagates
		/// out of CreateQuery.
		/// </summary>
		private static bool ReadBoolean( string strText )
		{
			if( string.IsNullOrEmpty( strText ) == true )
				return false;

			return XmlConvert.ToBoolean( strText );
		}

		/// <summary>
		/// A missing or empty attribute means 0. XmlConvert.ToInt32 throws FormatException on
		/// non-numeric text and OverflowException outside the Int32 range.
		/// </summary>
		private static int ReadInt( string strText )
		{
			if( string.IsNullOrEmpty( strText ) == true )
				return 0;

			return XmlConvert.ToInt32( strText );
		}

		/// <summary>
		/// Builds a SyntaxQuery from XML in the layout QueryToXml writes. The query name comes from
		/// the root element, and resource-id and template-id come from its query child, whose
		/// children are then passed to ProcessChildNodes. A non-empty strTemplateId overrides the
		/// template-id attribute; null or empty keeps the attribute's value.
		/// </summary>
		internal static SyntaxQuery CreateQuery( XmlReader reader, string strTemplateId )
		{
			if( reader == null )
				throw new ArgumentNullException( "reader" );

			// Skips anything before the root element, such as an XML declaration.
			reader.ReadToFollowing( SyntaxQueryRootElementName );

			SyntaxQuery query = new SyntaxQuery( reader.GetAttribute( "name" ) );

			reader.ReadToDescendant( c_strSyntaxQueryQueryElementName );

			query.ResourceId = reader.GetAttribute( "resource-id" );

			query.TemplateId = string.IsNullOrEmpty(strTemplateId) ? reader.GetAttribute( "template-id" ) : strTemplateId;

			using( XmlChildNodeCollection nodes = XmlUtility.ReadChildNodes( reader ) )
				ProcessChildNodes( nodes, query );

			return query;
		}

		/// <summary>
		/// Produces the query text by serializing the query with QueryToXml, expanding unordered
		/// objects and applying the embedded stylesheet, which is compiled again on every call. The
		/// result is an empty string when the XML cannot be parsed or when unordered expansion runs
		/// out of memory, because then no transform writes anything. In every case the result is
		/// logged at debug level.
		/// </summary>
		internal static string QueryToMql( SyntaxQuery query )
		{
			XslCompiledTransform xslt = new XslCompiledTransform();
			using( StringReader xsltReader = new StringReader( c_strXmlToMqlXslt ) )
			using( XmlReader r = XmlReader.Create( xsltReader ) )
				xslt.Load( r );

			string output = new StringBuilder().To(sb =>
				{
					try
					{
						string queryString = QueryToXml( query );
						string transformString;
						// Runs the transform only when expansion succeeded; otherwise sb stays
						// empty.
						if( TryTranslateUnorderedGroups(queryString, out transformString) )
						{
							using( StringWriter sw = new StringWriter (sb) )
							using (StringReader reader = new StringReader(transformString))
							using( XmlReader queryReader = XmlReader.Create(reader, new XmlReaderSettings() { IgnoreWhitespace = true } ) )
								xslt.Transform(queryReader, null, sw);
						}
					}
					catch( XmlException )
					{
						// Discards partial output, so a failed parse or transform never yields a
						// truncated query.
						sb.Length = 0;
					}

					var retVal = sb.ToString();
					Log.Debug( String.Format( "SyntaxQuery MQL: {0}", retVal ));
					return retVal;
				}
			);
			return output;

		}

		/// <summary>
		/// Wraps TranslateUnorderedGroups so that running out of memory, which the factorial growth
		/// of orderings can cause, is logged and reported as false with a null result instead of
		/// being thrown. Other exceptions, such as XmlException from parsing, still reach
		/// QueryToMql.
		/// </summary>
		private static bool TryTranslateUnorderedGroups(string strRawQueryXml, out string strQueryXml )
		{
			bool didTranslate = true;
			
			try
			{
				strQueryXml = TranslateUnorderedGroups(strRawQueryXml);
			}
			catch( OutOfMemoryException )
			{
				Log.Warn( "OutOfMemoryException when attempting to process {0}", strRawQueryXml );
				strQueryXml = null;
				didTranslate = false;
			}

			return didTranslate;
		}

		/// <summary>
		/// Rewrites each unordered object into a wrap object holding an OR of every ordering of its
		/// direct object children. Consecutive children in one ordering get operator:anything
		/// between them. For children A (id a) and B (id b) the wrap holds A(a_0), anything,
		/// B(b_0), or, B(b_1), anything, A(a_1). Ids carry the ordering index, so each alternative
		/// declares distinct ids. Output grows with n!: 8 children give 40,320 orderings.
		/// </summary>
		private static string TranslateUnorderedGroups( string strRawQueryXml )
		{
			XDocument doc = XDocument.Parse( strRawQueryXml );

			// Collected into a list first because the loop replaces these elements, which would
			// disturb a lazy query still walking the document.
			List<XElement> listUUObjects = doc.Descendants( c_strSyntaxQueryObjectElementName ).Where( ( o ) =>
			{
				return (string)o.Attribute( "type" ) == "unordered";
			} ).ToList();

			foreach( XElement uuObjectElmt in listUUObjects )
			{
				// remove all gap, or, or anything elements that are children of unordered elements
				// since these wouldn't be valid anyway
				uuObjectElmt
					.Elements( c_strSyntaxQueryObjectElementName )
					.Where( e => (string)e.Attribute( "type" ) == "operator:anything" ||
						(string)e.Attribute( "type" ) == "operator:or" || (string)e.Attribute( "type" ) == "gap" )
					.ForEach( e => e.Remove() );

				// since unordered object elements can't be contain gap or operator elements, we can
				// just take the children directly.
				XElement[] uuChildren = uuObjectElmt.Elements( c_strSyntaxQueryObjectElementName ).ToArray();

				// The wrap takes no id or name from the unordered object. Only the attributes
				// copied below carry over, so negation, first/last and repetition apply to the
				// group as a whole.
				XElement wrapper = new XElement( c_strSyntaxQueryObjectElementName, new XAttribute( "type", "wrap" ) );

				// copy the repeat, firstlast, notexists and repeat attribubtes from the unordered node to the wrapper node
				string[] astrWrapperAttributes = { "notexist", "firstlast", "repeat", "repeat-min", "repeat-max" };
				foreach( string strAttributeName in astrWrapperAttributes )
				{
					if( uuObjectElmt.Attribute( strAttributeName ) != null )
					{
						wrapper.SetAttributeValue( strAttributeName, uuObjectElmt.Attribute( strAttributeName ).Value );
					}
				}

				List<List<XElement>> listPermutations = new List<List<XElement>>();
				// uuChildren is never modified, so the agreement lookup below still sees the
				// original ids.
				GeneratePermutations( uuChildren, listPermutations, 0, uuChildren.Length );

				int nLength = listPermutations.Count;
				for( int i = 0; i < nLength; ++i )
				{
					List<XElement> listElements = listPermutations[i];
					for( int j = 0; j < listElements.Count; ++j )
					{
						// Parsing the string form gives a fresh deep copy for each ordering.
						// Renaming ids in one copy therefore never touches the shared originals
						// used by other orderings.
						XElement clonedElmt = XElement.Parse( listElements[j].ToString() );
						IEnumerable<XElement> allElements = clonedElmt.DescendantsAndSelf( c_strSyntaxQueryObjectElementName );
						foreach( XElement o in allElements )
						{
							XAttribute idAttr = o.Attribute( "id" );
							if( idAttr != null )
							{
								// Every object in the clone, nested ones included, gets the
								// ordering index appended; for example np in ordering 2 becomes
								// np_2.
								idAttr.SetValue( (string)o.Attribute( "id" ) + "_" + i );
							}
						}

						// update agreement rule targets to use the new ids
						IEnumerable<XElement> agreementValues = from f in clonedElmt.Descendants( c_strSyntaxQueryFeatureElementName )
																where (string)f.Attribute( "agreement" ) == "true"
																from v in f.Elements( "value" )
																select v;
						
						// XElement.Value converts values, so using FirstNode.ToString to get the reference
						foreach( XElement agreementValue in agreementValues )
						{
							if( agreementValue.FirstNode.NodeType == XmlNodeType.Text )
							{
								// Agreement values have the form id.feature. Splitting on every
								// dot and joining again keeps any further dots intact while only
								// the first segment is renamed.
								string[] astrTarget = agreementValue.FirstNode.ToString().Split( new string[] { "." }, StringSplitOptions.None );
								// Renames only targets declared among the unordered children or
								// their descendants; a reference to an object outside the group
								// keeps its id. SingleOrDefault requires each such id to occur at
								// most once among them.
								if( uuChildren.DescendantsAndSelf().SingleOrDefault(o => (string)o.Attribute("id") == astrTarget[0]) != null)
								{
									astrTarget[0] = astrTarget[0] + "_" + i;
									agreementValue.FirstNode.ReplaceWith(StringUtility.Join(astrTarget, "."));
								}
							}
						}

						wrapper.Add( clonedElmt );
						// Adding nothing after the last child keeps each ordering from ending in a
						// dangling anything.
						if( j + 1 < listElements.Count )
							wrapper.Add( new XElement( c_strSyntaxQueryObjectElementName, new XAttribute( "type", "operator:anything" ) ) );
					}

					// Separates orderings so the stylesheet emits OR between them.
					if( i + 1 < nLength )
						wrapper.Add( new XElement( c_strSyntaxQueryObjectElementName, new XAttribute( "type", "operator:or" ) ) );
				}

				uuObjectElmt.ReplaceWith( wrapper );
			}

			// Serialized with indentation, which QueryToMql discards by reading it back with
			// whitespace ignored.
			return doc.ToString();
		}

		/// <summary>
		/// Serializes the query as the root element, carrying name, category and version, around a
		/// query element. That element carries resource-id, template-id and search-range, then an
		/// optional reference-range, then the object tree. Empty string properties are omitted
		/// rather than written empty. Every child of the query must be a SyntaxQueryObject, or the
		/// cast throws InvalidCastException while the objects are written.
		/// </summary>
		internal static string QueryToXml( SyntaxQuery query )
		{
			using( XmlStringWriter writer = XmlStringWriter.Create() )
			{
				using( writer.WriteScopedElement( SyntaxQueryRootElementName ) )
				{
					if( query.Name.IsNullOrEmpty() == false )
						writer.WriteAttributeString( "name", query.Name );
					if( query.Category.IsNullOrEmpty() == false )
						writer.WriteAttributeString( "category", query.Category );
					writer.WriteAttributeString( "version", query.Version.ToString() );

					using( writer.WriteScopedElement( c_strSyntaxQueryQueryElementName ) )
					{
						if( query.ResourceId.IsNullOrEmpty() == false )
							writer.WriteAttributeString( "resource-id", query.ResourceId );
						if( query.TemplateId.IsNullOrEmpty() == false )
							writer.WriteAttributeString( "template-id", query.TemplateId );
						if( query.SearchRange.IsNullOrEmpty() == false )
							writer.WriteAttributeString( "search-range", query.SearchRange );
						// A null range writes no element. An empty range still writes an empty
						// reference-range, which reads back as an empty list.
						if( query.QueryReferenceRange != null )
						{
							using( writer.WriteScopedElement( "reference-range" ) )
							{
								foreach( DataTypeReference reference in query.QueryReferenceRange )
								using( writer.WriteScopedElement( "reference" ) )
								{
									writer.WriteAttributeString( "dtr", reference.SaveToString() );
								}
							}
						}

						WriteObjects( writer, query.Children.Cast<SyntaxQueryObject>(), query.QueryOptions );
					}
				}

				return writer.ToString();
			}
		}

		/// <summary>
		/// Writes each object as an object element and recurses into its children inside it, so XML
		/// nesting mirrors tree nesting. Inside each element, display-info comes first, then
		/// feature groups, then child objects. Options may be null. Otherwise each object's Type is
		/// looked up in options.ObjectTypes to tell WriteFeatureGroups which features are lists.
		/// </summary>
		private static void WriteObjects( XmlWriter writer, IEnumerable<SyntaxQueryObject> objects, SyntaxQueryOptions options )
		{
			foreach( SyntaxQueryObject queryObject in objects )
			{
				writer.WriteStartElement( c_strSyntaxQueryObjectElementName );

				if( string.IsNullOrEmpty( queryObject.Name ) == false )
					writer.WriteAttributeString( "name", queryObject.Name );
				if( string.IsNullOrEmpty( queryObject.Id ) == false )
					writer.WriteAttributeString( "id", queryObject.Id );
				if( string.IsNullOrEmpty( queryObject.Type ) == false )
					writer.WriteAttributeString( "type", queryObject.Type );

				// notexist, firstlast, repeat, focus and immediate are always written, even at
				// their defaults, so the stylesheet's tests always find explicit values.
				writer.WriteAttributeString( "notexist", queryObject.IsPresent == false ? "true" : "false" );

				// Enum names are lowercased; for example FirstLastValue.First becomes "first", the
				// spelling the stylesheet tests for.
				writer.WriteAttributeString( "firstlast", Enum.GetName( queryObject.FirstLast.GetType(), queryObject.FirstLast ).ToLowerInvariant() );
				// MinMax is written as "min-max", the spelling the stylesheet tests for and
				// ProcessChildNodes converts back.
				writer.WriteAttributeString( "repeat", queryObject.Repeat == SyntaxQueryObject.RepeatValue.MinMax ? "min-max" : Enum.GetName( queryObject.Repeat.GetType(), queryObject.Repeat ).ToLowerInvariant() );
				// Both bounds are written for Min as well as MinMax; for min the stylesheet reads
				// only repeat-min.
				if( queryObject.Repeat == SyntaxQueryObject.RepeatValue.MinMax ||
					queryObject.Repeat == SyntaxQueryObject.RepeatValue.Min )
				{
					writer.WriteAttributeString( "repeat-min", queryObject.RepeatMin.ToString() );
					writer.WriteAttributeString( "repeat-max", queryObject.RepeatMax.ToString() );
				}

				writer.WriteAttributeString( "focus", queryObject.Highlight == true ? "true" : "false" );
				writer.WriteAttributeString( "immediate", queryObject.SkipsLevels == false ? "true" : "false" );
				if( string.IsNullOrEmpty( queryObject.Limit ) == false )
				{
					writer.WriteAttributeString( "limit", queryObject.Limit );

					// The bounds are written only for the "min-max" limit. Other limit values
					// leave limit-min and limit-max absent, so they read back as 0.
					if( queryObject.Limit == "min-max" )
					{
						writer.WriteAttributeString( "limit-min", queryObject.LimitMin.ToString() );
						writer.WriteAttributeString( "limit-max", queryObject.LimitMax.ToString() );
					}
				}
				if( string.IsNullOrEmpty( queryObject.TextGeneral ) == false )
					writer.WriteAttributeString( "text-general", queryObject.TextGeneral );
				if( string.IsNullOrEmpty( queryObject.LexemeGeneral ) == false )
					writer.WriteAttributeString( "lexeme-general", queryObject.LexemeGeneral );

				if( queryObject.MorphologyReferences.Any() )
				{
					using( writer.WriteScopedElement( "display-info" ) )
					using( writer.WriteScopedElement( "morphology-references" ) )
					{
						foreach( var mr in queryObject.MorphologyReferences )
						{
							XmlWriterUtility.WriteElement( writer, "morphology-reference", mr );
						}
					}
				}

				// Yields null when options is null or no type matches, and throws if options lists
				// the same type twice.
				SyntaxQueryObjectType objectType = options?.ObjectTypes.SingleOrDefault( t => t.Type == queryObject.Type );

				// The root group goes through the same path as nested groups, so an empty root
				// group writes nothing.
				WriteFeatureGroups( writer, new List<SyntaxFeatureGroup>() { queryObject.RootFeatureGroup }, objectType );

				WriteObjects( writer, queryObject.Children.Cast<SyntaxQueryObject>(), options );

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes each group with its nested groups first and its own features after them,
		/// recursing to any depth. A group with neither features nor children is skipped. The order
		/// matters to the stylesheet, which puts a group's connector before a feature or group only
		/// when a valued sibling comes before it.
		/// </summary>
		private static void WriteFeatureGroups( XmlWriter writer, IEnumerable<SyntaxFeatureGroup> featureGroups, SyntaxQueryObjectType objectType )
		{
			foreach( SyntaxFeatureGroup featureGroup in featureGroups )
			{
				if( featureGroup.Features.Count == 0 && featureGroup.Children.Count == 0 )
					continue;

				writer.WriteStartElement( c_strSyntaxQueryFeatureGroupElementName );

				if( string.IsNullOrEmpty( featureGroup.Name ) == false )
					writer.WriteAttributeString( "name", featureGroup.Name );
				if( string.IsNullOrEmpty( featureGroup.Connector ) == false )
					writer.WriteAttributeString( "connector", featureGroup.Connector );

				WriteFeatureGroups( writer, featureGroup.Children.Cast<SyntaxFeatureGroup>(), objectType );

				foreach( SyntaxFeature feature in featureGroup.Features )
				{
					writer.WriteStartElement( c_strSyntaxQueryFeatureElementName );

					if( string.IsNullOrEmpty( feature.Name ) == false )
						writer.WriteAttributeString( "name", feature.Name );
					if( string.IsNullOrEmpty( feature.Label ) == false )
						writer.WriteAttributeString( "label", feature.Label );
					if( feature.Agreement == true )
						writer.WriteAttributeString( "agreement", "true" );
					if( string.IsNullOrEmpty( feature.MetaFeature ) == false)
						writer.WriteAttributeString( "meta-feature", feature.MetaFeature );

					// A feature counts as a list only when the object type defines a feature of
					// that name with List set. With no type information it is treated as scalar,
					// and a type listing the same feature name twice makes SingleOrDefault throw.
					bool bList = objectType?.Features.SingleOrDefault( f => f.Name == feature.Name )?.List ?? false;
					writer.WriteAttributeString("operator", SyntaxFeatureOperatorToEmdrosOperator(feature.Operator, bList) );

					// Each value keeps its label as an attribute and its text as content, matching
					// what ProcessChildNodes reads back.
					foreach( var pair in feature.Values )
					{
						writer.WriteStartElement( "value" );
						writer.WriteAttributeString( "label", pair.Key );
						writer.WriteString( pair.Value );
						writer.WriteEndElement();
					}

					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Inverse of EmdrosOperatorToSyntaxFeatureOperator: list features use has and hasnot,
		/// others eq and ne. A feature read as "has" is therefore written as "has" again only if
		/// its type still marks it as a list. Any other enum value throws NotImplementedException,
		/// which aborts QueryToXml.
		/// </summary>
		private static string SyntaxFeatureOperatorToEmdrosOperator(SyntaxFeatureOperator sfoOperator, bool bListSyntax )
		{
			switch( sfoOperator )
			{
				case SyntaxFeatureOperator.GreaterThan:
					return "gt";
				case SyntaxFeatureOperator.LessThan:
					return "lt";
				case SyntaxFeatureOperator.NotEquals:
					return bListSyntax ? "hasnot" : "ne";
				case SyntaxFeatureOperator.Equals:
					return bListSyntax ? "has" : "eq";
			}
			throw new NotImplementedException( "There is no Emdros operator for the supplied SyntaxFeatureOperator" );
		}
	}
}
