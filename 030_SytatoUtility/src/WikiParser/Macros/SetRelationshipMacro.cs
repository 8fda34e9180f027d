/*
 * Macro that writes a page relationship to the parser context's output. It accepts "name::value",
 * or a complex relationship written "complex:id::name::value" with the id optional.
 */
namespace Sytato.Utility.WikiParser.Macros {
	using System.Text.RegularExpressions;

	public class SetRelationshipMacro : WikiExecutableMacro {
		/// <summary>
		/// Matching right to left makes the value run to the end of the string, starting after the
		/// last "::" that has a name before it. "Project:42::Owner::Alice" gives complex name
		/// "Project", id "42", name "Owner" and value "Alice".
		/// </summary>
		private const string c_strRelationshipPattern = @"(?:(?<complexName>\w[\d\w\s]*)(?::(?<complexId>[\d\w]+))?(?:::))?(?<name>\w[\d\w\s]*)(?:::)(?<value>.*?)";
		private readonly Regex m_reRelationship = new Regex(c_strRelationshipPattern, RegexOptions.RightToLeft | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

		public SetRelationshipMacro(WikiTextMacro macro, StringSegment segContent, WikiTextAttributes attributes)
			: base(macro, segContent, attributes) { }

		public override void Execute(WikiPageParserContext context, WikiContentCategory category) {
			Match match = Content.Match(m_reRelationship);
			StringSegment
				segComplexName = Content.Redirect(match.Groups["complexName"]).Trim(),
				segComplexId = Content.Redirect(match.Groups["complexId"]).Trim(),
				segName = Content.Redirect(match.Groups["name"]).Trim(),
				segValue = Content.Redirect(match.Groups["value"]).Trim();

			// A complex name takes precedence, and an empty id is passed as null. If neither a
			// complex name nor a name remains after trimming, nothing is written.
			if (segComplexName.Length > 0) {
				string sComplexId = segComplexId.Length != 0 ? segComplexId.ToString() : null;
				context.Output.WriteComplexPageRelationship(segComplexName.ToString(), sComplexId, segName.ToString(), segValue.ToString());
			}
			else if (segName.Length > 0) {
				context.Output.WritePageRelationship(segName.ToString(), segValue.ToString());
			}
		}
	}
}
