/*
 * Names the string values for sermon block kinds and maps an outline indent depth to a heading
 * kind.
 */
namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public static class SermonBlockKinds
	{
		public const string Normal = "normal";

		public const string Heading1 = "heading1";

		public const string Heading2 = "heading2";

		public const string Heading3 = "heading3";

		public const string Heading4 = "heading4";

		public const string Heading5 = "heading5";

		public const string Bullet = "bullet";

		public const string Number = "number";

		public const string Blockquote = "blockquote";

		public const string Prompt = "prompt";

		public const string Passage = "passage";

		public const string Clipping = "clipping";

		public const string Illustration = "illustration";

		/// <summary>
		/// Indent 0 gives heading1 and indents 1 to 3 give heading2 to heading4; any other value,
		/// such as 7 or -1, gives heading5.
		/// </summary>
		public static string GetHeadingForIndent(int indent)
		{
			switch (indent)
			{
			case 0:
				return Heading1;
			case 1:
				return Heading2;
			case 2:
				return Heading3;
			case 3:
				return Heading4;
			default:
				return Heading5;
			}
		}
	}
}
