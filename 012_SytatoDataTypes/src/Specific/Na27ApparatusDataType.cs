/*
 * Turns NA27 apparatus strings into ApparatusReference values. Each string is a verse number with
 * an optional letter suffix, and the verse part is handed to the Bible data type for loading.
 * Create accepts only the name "na27capp" and calls Initialize before the instance is returned.
 */
using System;
using System.Text.RegularExpressions;

using Sytato.DataTypes.Bible;

using Sytato.Globalization;

using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type representing NA27-styled variant references.
	/// </summary>
	public sealed class Na27ApparatusDataType : ApparatusDataTypeBase
	{
		/// <summary>
		/// Creates a data type referring to NA-27 apparatus.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			if (!strName.Equals("na27capp", StringComparison.Ordinal))
				throw new ArgumentOutOfRangeException("strName");

			// Example: "40.5.3.b2" gives BibleReference "40.5.3" and AdditionValue "b2". Anything
			// else fails the match, such as a fourth number or a suffix with more than one
			// trailing digit.
			Na27ApparatusDataType dt = new Na27ApparatusDataType(strName, new Regex(
@"^(?<BibleReference>\d+\.\d+\.\d+)(?:\.(?<AdditionValue>[a-z]+[123]?))?$", RegexOptions.ExplicitCapture));
			dt.Initialize();
			return dt;
		}

		protected override ApparatusReference TryCreateReferenceCore(string strValue)
		{
			Match match = m_reReference.Match(strValue);
			if (!match.Success)
				return null;

			// Trailing ".0" segments are stripped first, so "40.5.0" loads as the Bible data
			// type's name followed by ".40.5".
			BibleReference biblerefReference = BibleDataType.LoadReference(string.Format(
				c_strStringBibleReference, BibleDataType.Name,
				s_reZeroPadding.Replace(match.Groups["BibleReference"].Value, string.Empty)));
			if (biblerefReference == null)
				return null;

			// A value without a suffix yields an empty addition value.
			return new ApparatusReference(this, biblerefReference, match.Groups["AdditionValue"].IfNotNull(group => group.Value, string.Empty));
		}

		/// <remarks>Tests must always pass a value of "na27capp" as <paramref name="strName"/>.</remarks>
		public Na27ApparatusDataType(string strName, Regex reReference)
			: base(strName)
		{
			m_reReference = reReference;
		}

		private const string c_strStringBibleReference = "{0}.{1}";
		private readonly Regex m_reReference;
		private static readonly Regex s_reZeroPadding = new Regex(@"(?:\.0)+$");
	}
}
