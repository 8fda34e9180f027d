/*
 * Two grammar-driven data types turn reference points into strings and back, each naming its start
 * and end hierarchy fields. The Waltke type writes a point as dot-separated segments and parses
 * them with a regex built once in the static constructor. For the third segment it stores a flag
 * value before the segment value, recording whether that segment was written as a number or as
 * letters. Each type's static Create builds an instance and calls Initialize before returning it.
 */
namespace Sytato.DataTypes.GrammarDriven
{
public sealed class WaltkeHebrewSyntaxDataType : GrammarDrivenDataTypeBase
{
	private static readonly global::System.Text.RegularExpressions.Regex s_reWaltkeHebrewSyntaxDataTypeReference;

	/// <summary>
	/// For example, values [3, 12, 0, 5] format as "3.12.5". A nonzero flag at index 2 sends
	/// values[3] through AlphabeticNumerals.ToLowerCaseString instead, and a fifth value is always
	/// written as letters.
	/// </summary>
	protected override string PointToStringData(NumericHierarchyReferencePoint point)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		NumericHierarchyReferencePointValueCollection values = point.Values;
		int count = values.Count;
		if (count > 0)
		{
			stringBuilder.Append(values[0].ToString(global::System.Globalization.CultureInfo.InvariantCulture));
			if (count > 1)
			{
				stringBuilder.Append(".");
				stringBuilder.Append(values[1].ToString(global::System.Globalization.CultureInfo.InvariantCulture));
				// The test is count > 3 rather than > 2 because index 2 holds only the flag. A
				// point with exactly three values formats as its first two segments.
				if (count > 3)
				{
					stringBuilder.Append(".");
					if (values[2] == 0)
					{
						stringBuilder.Append(values[3].ToString(global::System.Globalization.CultureInfo.InvariantCulture));
					}
					else
					{
						stringBuilder.Append(global::Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(values[3]));
					}
					if (count > 4)
					{
						stringBuilder.Append(".");
						stringBuilder.Append(global::Sytato.Utility.Numerals.AlphabeticNumerals.ToLowerCaseString(values[4]));
					}
				}
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Parsing mirrors PointToStringData, so "3.12.5" yields [3, 12, 0, 5]. A string the regex does
	/// not fully match throws FormatException, and the message quotes segData.Owner rather than the
	/// segment.
	/// </summary>
	protected override int[] PointValuesFromStringData(global::Sytato.Utility.StringSegment segData)
	{
		global::System.Collections.Generic.List<int> list = new global::System.Collections.Generic.List<int>();
		global::System.Text.RegularExpressions.Match match = s_reWaltkeHebrewSyntaxDataTypeReference.Match(segData.ToString());
		if (!match.Success)
		{
			throw new global::System.FormatException(global::Sytato.Utility.StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
		}
		if (match.Groups["segment1"].Success)
		{
			// NumberStyles.None accepts digits only, with no sign or surrounding whitespace.
			list.Add(int.Parse(match.Groups["segment1"].Value, global::System.Globalization.NumberStyles.None, global::System.Globalization.CultureInfo.InvariantCulture));
		}
		if (match.Groups["segment2"].Success)
		{
			list.Add(int.Parse(match.Groups["segment2"].Value, global::System.Globalization.NumberStyles.None, global::System.Globalization.CultureInfo.InvariantCulture));
		}
		// The flag goes in before the segment value so that the indexes line up with the layout
		// PointToStringData reads. A third segment made of digits gets flag 0, and one made of
		// letters gets flag 1.
		if (match.Groups["segment3number"].Success)
		{
			list.Add(0);
			list.Add(int.Parse(match.Groups["segment3number"].Value, global::System.Globalization.NumberStyles.None, global::System.Globalization.CultureInfo.InvariantCulture));
		}
		else if (match.Groups["segment3letter"].Success)
		{
			list.Add(1);
			list.Add(global::Sytato.Utility.Numerals.AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));
		}
		// By the regex nesting, segment4 can only match when a third segment is present.
		if (match.Groups["segment4"].Success)
		{
			list.Add(global::Sytato.Utility.Numerals.AlphabeticNumerals.ToInteger(match.Groups["segment4"].Value));
		}
		return list.ToArray();
	}

	public WaltkeHebrewSyntaxDataType(string strName)
		: base(strName)
	{
	}

	/// <summary>
	/// The new modifier hides the base class's static Create, so callers reach this version only
	/// through this type.
	/// </summary>
	public new static DataType Create(DataTypeManager dtm, string strName)
	{
		WaltkeHebrewSyntaxDataType waltkeHebrewSyntaxDataType = new WaltkeHebrewSyntaxDataType(strName);
		waltkeHebrewSyntaxDataType.Initialize();
		return waltkeHebrewSyntaxDataType;
	}

	/// <summary>
	/// The five field names cover up to five stored values, flag included.
	/// </summary>
	protected override string[] StartHierarchy
	{
		get
		{
			return new string[5] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
		}
	}

	protected override string[] EndHierarchy
	{
		get
		{
			return new string[5] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
		}
	}

	static WaltkeHebrewSyntaxDataType()
	{
		// IgnorePatternWhitespace makes the pattern's newlines and tabs insignificant, and
		// ExplicitCapture limits captures to the named groups. The first segment is required, so
		// an empty string fails to match.
		s_reWaltkeHebrewSyntaxDataTypeReference = new global::System.Text.RegularExpressions.Regex("^\n(?'segment1'[0-9]+)\n(\n\t\\.\n\t\t(?'segment2'[0-9]+)\n\t(\n\t\t\\.\n\t\t(\n\t\t\t(?'segment3number'[0-9]+)\n\t\t\t|\n\t\t\t(?'segment3letter'[a-z]+)\n\t\t)\n\t\t(\n\t\t\t\\.\n\t\t\t\t(?'segment4'[a-z]+)\n\t\t)?\n\t)?\n)?\n$", global::System.Text.RegularExpressions.RegexOptions.CultureInvariant | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
	}
}
/// <summary>
/// A single-level reference type that links its start and end fields and builds through the same
/// Create and Initialize pattern.
/// </summary>
public sealed class ZerwickBiblicalGreekThirdEditionDataType : GrammarDrivenDataTypeBase
{
	protected override string[] StartHierarchy
	{
		get
		{
			return new string[1] { "start-field1" };
		}
	}

	protected override string[] EndHierarchy
	{
		get
		{
			return new string[1] { "end-field1" };
		}
	}

	/// <summary>
	/// This lists the start and end fields of the single level together.
	/// </summary>
	protected override string[] LinkedFields
	{
		get
		{
			return new string[2] { "start-field1", "end-field1" };
		}
	}

	public ZerwickBiblicalGreekThirdEditionDataType(string strName)
		: base(strName)
	{
	}

	public new static DataType Create(DataTypeManager dtm, string strName)
	{
		ZerwickBiblicalGreekThirdEditionDataType zerwickBiblicalGreekThirdEditionDataType = new ZerwickBiblicalGreekThirdEditionDataType(strName);
		zerwickBiblicalGreekThirdEditionDataType.Initialize();
		return zerwickBiblicalGreekThirdEditionDataType;
	}
}
}
