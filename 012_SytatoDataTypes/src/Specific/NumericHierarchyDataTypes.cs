using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// The point value for the VolumeNumberPageReferenceRange and VolumePageReferenceRange
	/// data types.
	/// </summary>
	[Serializable]
	public sealed class NumericPageReferencePoint : NumericHierarchyReferencePoint
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NumericPageReferencePoint"/> class. 
		/// </summary>
		/// <param name="dt">The data type object.</param>
		/// <param name="anValues">The values.</param>
		internal NumericPageReferencePoint(NumericHierarchyDataTypeBase dt, int[] anValues)
		: base(dt, anValues)
		{
		}

		/// <summary>
		/// Initializes a new instance of the NumericPageReferencePoint class.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data.</param>
		/// <param name="context">The information about the source and destination of the serialized stream.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private NumericPageReferencePoint(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// The NumericPageReferenceRange data type handles hierarchical values like volume / page
	/// or volume / number / page.
	/// </summary>
	[Serializable]
	public sealed class NumericPageReferenceRange : NumericHierarchyReferenceRange
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NumericPageReferenceRange"/> class. 
		/// </summary>
		internal NumericPageReferenceRange() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the NumericPageReferenceRange class.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data.</param>
		/// <param name="context">The information about the source and destination of the serialized stream.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		private NumericPageReferenceRange(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

    /// <summary>
    /// The VolumeNumberPageDataType data type handles hierarchical page values like volume.number.page.
    /// </summary>
	public sealed class VolumeNumberPageDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// The citation context for volume citations.
		/// </summary>
		private static readonly object c_objVolumeCitationContext = new object();
		/// <summary>
		/// The citation context for issue citations.
		/// </summary>
		private static readonly object c_objIssueCitationContext = new object();
		/// <summary>
		/// The citation context for page citations.
		/// </summary>
		private static readonly object c_objPageCitationContext = new object();

		/// <summary>
		/// Create an instance of the data type.
		/// </summary>
		/// <param name="dtm">The data type manager.</param>
		/// <param name="strName">The name of the data type instance.</param>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			// The constructor is private, so Create is the only way to get an instance, and
			// Initialize has to run on the new object before it is returned.
			VolumeNumberPageDataType dt = new VolumeNumberPageDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Indicates whether this data type supports converting fields to and
		/// from this data type for editing purposes.
		/// </summary>
		public override bool SupportsCitationFields
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Converts a reference to citation fields based on the specified culture.
		/// </summary>
		/// <param name="reference">The reference to convert.</param>
		/// <param name="infoCulture">The culture to use for conversion.</param>
		/// <returns>The citation fields for editing purposes.</returns>
		protected override ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore(NumericHierarchyReference reference, StandardDataTypeCultureInfo infoCulture)
		{
			// The method group binds once to the point overload and once to the range overload, by
			// the delegate types PageDataTypeImpl.ConvertToCitationFields takes.
			return PageDataTypeImpl.ConvertToCitationFields(this, reference, infoCulture,
				ConvertToCitationFields, ConvertToCitationFields);
		}

		/// <summary>
		/// Converts string data to an array of point values.
		/// </summary>
		/// <param name="segData">The string segment containing the data to convert.</param>
		/// <returns>The set of point values as parsed from the string data.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> colValues = new List<int>();

			// Segments are split on PageDataTypeImpl.PeriodMatch, so stored text reads
			// volume.number.page, the same layout PointToStringData writes.
			List<StringSegment> colSeg = segData.Split(PageDataTypeImpl.PeriodMatch).ToList();

			// Any segment count other than three leaves colValues empty, so the method returns an
			// empty array rather than throwing.
			if (colSeg.Count == 3)
			{
				PageDataTypeImpl.AddNumberLetterPointValuesFromStringData(colValues, colSeg[0]); //Volume
				PageDataTypeImpl.AddNumberLetterPointValuesFromStringData(colValues, colSeg[1]); //Number
				// The helpers append to colValues in call order, so the values hold volume, then
				// number, then page; rendering and comparison index by that order.
				PageDataTypeImpl.AddPagePointValuesFromStringData(colValues, colSeg[2]); //Page
			}

			return colValues.ToArray();
		}

		/// <summary>
		/// Converts a point to a string representation.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>A string representation of the point.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			// Volume is written from value index 0 and number from index 2, so each number-letter
			// part takes two values and the page part starts at index 4.
			PageDataTypeImpl.AppendNumberLetterPointStringData(builder, 0, point); //Volume
			builder.Append(".");
			PageDataTypeImpl.AppendNumberLetterPointStringData(builder, 2, point); //Number
			builder.Append(".");
			PageDataTypeImpl.AppendPagePointStringData(builder, 4, point); //Page

			return builder.ToString();
		}

		/// <summary>
		/// Determines the render case to use for the given point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>The render case to use for the given point.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			// The render case uses the same indexes as PointToStringData: volume at 0, number at
			// 2, page at 4.
			PageDataTypeImpl.AppendNumberLetterRenderCase(builder, "Volume", 0, point); //Volume
			PageDataTypeImpl.AppendNumberLetterRenderCase(builder, "Number", 2, point); //Number
			PageDataTypeImpl.AppendPageRenderCase(builder, 4, point); //Page

			return builder.ToString();
		}

		/// <summary>
		/// Determines the render context type to use for the given point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="pointEnd">The end of the range if this point is the start of a range.</param>
		/// <param name="context">The rendering context being used or null.</param>
		/// <returns>The render context type to use for the given point.</returns>
		protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
		{
			string strContextType = null;

			// The citation contexts are private objects matched by reference, so only this class's
			// ConvertToCitationFields can select the citation context types. They are tested
			// before pointEnd, so a citation render never becomes pagerange.
			if (context == c_objPageCitationContext)
			{
				strContextType = "pagecitation";
			}
			else if (context == c_objIssueCitationContext)
			{
				strContextType = "numbercitation";
			}
			else if (context == c_objVolumeCitationContext)
			{
				strContextType = "volumecitation";
			}
			else if (pointEnd != null && point.Values[0] == pointEnd.Values[0] && point.Values[1] == pointEnd.Values[1] && point.Values[2] == pointEnd.Values[2] && point.Values[3] == pointEnd.Values[3])
			{
				// Values 0 to 3 hold volume and number; when start and end agree on all four, the
				// range spans pages only and renders as pagerange.
				strContextType = "pagerange";
			}
			else
			{
				// Ranges that change volume or number, and points given no pointEnd, fall through
				// to the base choice.
				strContextType = base.DeterminePointRenderContextType(point, pointEnd, context);
			}

			return strContextType;
		}

		/// <summary>
		/// Creates a new instance of the NumericHierarchyReferencePoint as appropriate to the data type being implemented.
		/// </summary>
		/// <param name="anValues">The point values array that should back the returned instance.</param>
		/// <returns>An instance of the NumericHierarchyReferencePoint as appropriate to the data type being implemented.</returns>
		protected override NumericHierarchyReferencePoint OnCreateReferencePoint(int[] anValues)
		{
			// Both page data types create NumericPageReferencePoint and NumericPageReferenceRange,
			// the concrete types the private ConvertToCitationFields overloads take.
			return new NumericPageReferencePoint(this, anValues);
		}

		/// <summary>
		/// Creates a new instance of the NumericHierarchyReferenceRange as appropriate to the data type being implemented.
		/// </summary>
		/// <returns>An instance of the NumericHierarchyReferenceRange as appropriate to the data type being implemented.</returns>
		protected override NumericHierarchyReferenceRange OnCreateReferenceRange()
		{
			return new NumericPageReferenceRange();
		}

		/// <summary>
		/// Determine if two points are consecutively addressable points.
		/// </summary>
		/// <param name="ptOne">The point with the lesser sort key.</param>
		/// <param name="ptTwo">The point with the greater sort key.</param>
		/// <returns>true if the points are consecutive.</returns>
		protected override bool AreConsecutive(NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo)
		{
			// For simplicity, we're going to say that none are (it doesn't seem to
			// be a particularly useful function for this type of data type).
			return false;
		}

		/// <summary>
		/// Creates the specified instance.
		/// </summary>
		/// <param name="strName">The name of the instance.</param>
		private VolumeNumberPageDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// Converts a numeric page point to citation fields.
		/// </summary>
		/// <param name="point">The reference to convert.</param>
		/// <param name="infoCulture">The culture to use for conversion.</param>
		/// <returns>The citation fields for editing purposes.</returns>
		private ReadOnlyDictionary<string, string> ConvertToCitationFields(NumericPageReferencePoint point, StandardDataTypeCultureInfo infoCulture)
		{
			Debug.Assert(point != null);
			Debug.Assert(infoCulture != null);

			// A single point fills all three fields by rendering the same point once in each
			// citation context.
			return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>{
				{"pg", RenderPoint(point, null, infoCulture, DataTypeRenderStyle.Long, c_objPageCitationContext)},
				{"is", RenderPoint(point, null, infoCulture, DataTypeRenderStyle.Long, c_objIssueCitationContext)},
                {"vo", RenderPoint(point, null, infoCulture, DataTypeRenderStyle.Long, c_objVolumeCitationContext)}
            });
		}

		/// <summary>
		/// Converts a numeric page range to citation fields.
		/// </summary>
		/// <param name="range">The reference to convert.</param>
		/// <param name="infoCulture">The culture to use for conversion.</param>
		/// <returns>The citation fields for editing purposes.</returns>
		private ReadOnlyDictionary<string, string> ConvertToCitationFields(NumericPageReferenceRange range, StandardDataTypeCultureInfo infoCulture)
		{
			Debug.Assert(range != null);
			Debug.Assert(infoCulture != null);

			// The start is rendered with EndPoint and the end with null; the citation context is
			// still what DeterminePointRenderContextType acts on, since it is checked first.
			string strVolumeStart = RenderPoint(range.StartPoint, range.EndPoint, infoCulture, DataTypeRenderStyle.Long, c_objVolumeCitationContext);
			string strVolumeEnd = RenderPoint(range.EndPoint, null, infoCulture, DataTypeRenderStyle.Long, c_objVolumeCitationContext);
			// Volume collapses to one value when both ends render alike, e.g. "3" and "3" give
			// "3", while "3" and "4" give "3", the delimiter, then "4".
			string strVolume = strVolumeStart == strVolumeEnd ? strVolumeStart : strVolumeStart + infoCulture.RenderRangeDelimiter + strVolumeEnd;
			
			string strIssueStart = RenderPoint(range.StartPoint, range.EndPoint, infoCulture, DataTypeRenderStyle.Long, c_objIssueCitationContext);
			string strIssueEnd = RenderPoint(range.EndPoint, null, infoCulture, DataTypeRenderStyle.Long, c_objIssueCitationContext);
			// Issue collapses to one value the same way as volume.
			string strIssue = strIssueStart == strIssueEnd ? strIssueStart : strIssueStart + infoCulture.RenderRangeDelimiter + strIssueEnd;

			string strPageStart = RenderPoint(range.StartPoint, range.EndPoint, infoCulture, DataTypeRenderStyle.Long, c_objPageCitationContext);
			string strPageEnd = RenderPoint(range.EndPoint, null, infoCulture, DataTypeRenderStyle.Long, c_objPageCitationContext);
			// Page is always joined with the delimiter, even when both ends render the same text.
			string strPage = strPageStart + infoCulture.RenderRangeDelimiter + strPageEnd;

			return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>{
				{"pg", strPage},
				{"is", strIssue},
				{"vo", strVolume}
			});
		}
	}

    /// <summary>
    /// The VolumePageDataType data type handles hierarchical page values like volume / page.
    /// </summary>
	public sealed class VolumePageDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// The citation context for volume citations.
		/// </summary>
		private static readonly object c_objVolumeCitationContext = new object();
		/// <summary>
		/// The citation context for page citations.
		/// </summary>
		private static readonly object c_objPageCitationContext = new object();

		/// <summary>
		/// Create an instance of the data type.
		/// </summary>
		/// <param name="dtm">The data type manager.</param>
		/// <param name="strName">The name of the data type instance.</param>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			// The constructor is private, so Create is the only way to get an instance, and
			// Initialize has to run before it is returned.
			VolumePageDataType dt = new VolumePageDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Indicates whether this data type supports converting fields to and
		/// from this data type for editing purposes.
		/// </summary>
		public override bool SupportsCitationFields
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Converts a reference to citation fields based on the specified culture.
		/// </summary>
		/// <param name="reference">The reference to convert.</param>
		/// <param name="infoCulture">The culture to use for conversion.</param>
		/// <returns>The citation fields for editing purposes.</returns>
		protected override ReadOnlyDictionary<string, string> ConvertStandardReferenceToCitationFieldsCore(NumericHierarchyReference reference, StandardDataTypeCultureInfo infoCulture)
		{
			return PageDataTypeImpl.ConvertToCitationFields(this, reference, infoCulture,
				ConvertToCitationFields, ConvertToCitationFields);
		}

		/// <summary>
		/// Converts string data to an array of point values.
		/// </summary>
		/// <param name="segData">The string segment containing the data to convert.</param>
		/// <returns>The set of point values as parsed from the string data.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> colValues = new List<int>();

			List<StringSegment> colSeg = segData.Split(PageDataTypeImpl.PeriodMatch).ToList();

			// Only a volume.page pair is accepted; any other segment count returns an empty array.
			if (colSeg.Count == 2)
			{
				PageDataTypeImpl.AddNumberLetterPointValuesFromStringData(colValues, colSeg[0]); //Volume
				PageDataTypeImpl.AddPagePointValuesFromStringData(colValues, colSeg[1]); //Page
			}

			return colValues.ToArray();
		}

		/// <summary>
		/// Converts a point to a string representation.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>A string representation of the point.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			// Volume takes values 0 and 1 and page starts at index 2, matching the order
			// PointValuesFromStringData appends them in.
			PageDataTypeImpl.AppendNumberLetterPointStringData(builder, 0, point); //Volume
			builder.Append(".");
			PageDataTypeImpl.AppendPagePointStringData(builder, 2, point); //Page

			return builder.ToString();
		}

		/// <summary>
		/// Determines the render case to use for the given point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>The render case to use for the given point.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			PageDataTypeImpl.AppendNumberLetterRenderCase(builder, "Volume", 0, point); //Volume
			PageDataTypeImpl.AppendPageRenderCase(builder, 2, point); //Page

			return builder.ToString();
		}

		/// <summary>
		/// Determines the render context type to use for the given point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="pointEnd">The end of the range if this point is the start of a range.</param>
		/// <param name="context">The rendering context being used or null.</param>
		/// <returns>The render context type to use for the given point.</returns>
		protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
		{
			string strContextType = null;

			// Citation contexts are matched by reference and tested before pointEnd, so citation
			// renders never become pagerange.
			if (context == c_objPageCitationContext)
			{
				strContextType = "pagecitation";
			}
			else if (context == c_objVolumeCitationContext)
			{
				strContextType = "volumecitation";
			}
			else if (pointEnd != null && point.Values[0] == pointEnd.Values[0] && point.Values[1] == pointEnd.Values[1])
			{
				// Values 0 and 1 hold the volume; a range that stays within one volume renders as
				// pagerange.
				strContextType = "pagerange";
			}
			else
			{
				strContextType = base.DeterminePointRenderContextType(point, pointEnd, context);
			}

			return strContextType;
		}

		/// <summary>
		/// Creates a new instance of the NumericHierarchyReferencePoint as appropriate to the data type being implemented.
		/// </summary>
		/// <param name="anValues">The point values array that should back the returned instance.</param>
		/// <returns>An instance of the NumericHierarchyReferencePoint as appropriate to the data type being implemented.</returns>
		protected override NumericHierarchyReferencePoint OnCreateReferencePoint(int[] anValues)
		{
			return new NumericPageReferencePoint(this, anValues);
		}

		/// <summary>
		/// Creates a new instance of the NumericHierarchyReferenceRange as appropriate to the data type being implemented.
		/// </summary>
		/// <returns>An instance of the NumericHierarchyReferenceRange as appropriate to the data type being implemented.</returns>
		protected override NumericHierarchyReferenceRange OnCreateReferenceRange()
		{
			return new NumericPageReferenceRange();
		}

		/// <summary>
		/// Determine if two points are consecutively addressable points.
		/// </summary>
		/// <param name="ptOne">The point with the lesser sort key.</param>
		/// <param name="ptTwo">The point with the greater sort key.</param>
		/// <returns>true if the points are consecutive.</returns>
		protected override bool AreConsecutive(NumericHierarchyReferencePoint ptOne, NumericHierarchyReferencePoint ptTwo)
		{
			// For simplicity, we're going to say that none are (it doesn't seem to
			// be a particularly useful function for this type of data type).
			return false;
		}

		/// <summary>
		/// Creates the specified instance.
		/// </summary>
		/// <param name="strName">The name of the instance.</param>
		private VolumePageDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// Converts a numeric page point to citation fields.
		/// </summary>
		/// <param name="point">The reference to convert.</param>
		/// <param name="culture">The culture to use for conversion.</param>
		/// <returns>The citation fields for editing purposes.</returns>
		private ReadOnlyDictionary<string, string> ConvertToCitationFields(NumericPageReferencePoint point, StandardDataTypeCultureInfo culture)
		{
			Debug.Assert(point != null);
			Debug.Assert(culture != null);

			// A point gives both fields from the same point, rendered once per citation context.
			return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>{
				{"pg", RenderPoint(point, null, culture, DataTypeRenderStyle.Long, c_objPageCitationContext)},
				{"vo", RenderPoint(point, null, culture, DataTypeRenderStyle.Long, c_objVolumeCitationContext)}
			});
		}

		/// <summary>
		/// Converts a numeric page range to citation fields.
		/// </summary>
		/// <param name="range">The reference to convert.</param>
		/// <param name="culture">The culture to use for conversion.</param>
		/// <returns>The citation fields for editing purposes.</returns>
		private ReadOnlyDictionary<string, string> ConvertToCitationFields(NumericPageReferenceRange range, StandardDataTypeCultureInfo culture)
		{
			Debug.Assert(range != null);
			Debug.Assert(culture != null);

			string strVolumeStart = RenderPoint(range.StartPoint, range.EndPoint, culture, DataTypeRenderStyle.Long, c_objVolumeCitationContext);
			string strVolumeEnd = RenderPoint(range.EndPoint, null, culture, DataTypeRenderStyle.Long, c_objVolumeCitationContext);
			// Volume collapses to one value when both ends render alike; page below is always
			// joined with the delimiter.
			string strVolume = strVolumeStart == strVolumeEnd ? strVolumeStart : strVolumeStart + culture.RenderRangeDelimiter + strVolumeEnd;
			
			string strPageStart = RenderPoint(range.StartPoint, range.EndPoint, culture, DataTypeRenderStyle.Long, c_objPageCitationContext);
			string strPageEnd = RenderPoint(range.EndPoint, null, culture, DataTypeRenderStyle.Long, c_objPageCitationContext);
			string strPage = strPageStart + culture.RenderRangeDelimiter + strPageEnd;

			return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>{
				{"pg", strPage},
				{"vo", strVolume}
			});
		}
	}

	/// <summary>
	/// A specialized data type to handle hierarchical data for Strong's numbers.
	/// </summary>
	public sealed class StrongsDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// The regular expression for Strong's numbers.
		/// </summary>
		private static readonly Regex s_reStrongsDataTypeReference = new Regex(
			"^(?'segment1'[0-9]+)(?'segment2'([a-d]))?$",
			RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant
			);

		/// <summary>
		/// Create an instance of the data type.
		/// </summary>
		/// <param name="dtm">The data type manager.</param>
		/// <param name="strName">The name of the data type instance.</param>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			// The constructor is private, so Create is the only way to get an instance, and
			// Initialize has to run before it is returned.
			StrongsDataType dt = new StrongsDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Converts a point to a string representation.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>A string representation of the point.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			// Numeral Hierarchical, always use Numerals snippet formatter.
			return string.Format(Sytato.Utility.Numerals.NumberLetterNumerals.GetFormatProvider(null), "{0:1a}", point.Values[0]);
		}

		/// <summary>
		/// Converts string data to an array of point values.
		/// </summary>
		/// <param name="segData">The string segment containing the data to convert.</param>
		/// <returns>The set of point values as parsed from the string data.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> colValues = new List<int>();
			// The whole segment must match: one or more ASCII digits, then at most one lowercase
			// letter a to d. Anything else, including an empty segment, throws FormatException.
			Match mt = s_reStrongsDataTypeReference.Match(segData.ToString());
			if (!mt.Success)
			{
				// The message quotes segData.Owner, the whole source string, not only this
				// segment.
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}

			if (mt.Groups["segment1"].Success)
			{
				// NumberStyles.None accepts digits only, and a digit string beyond the int range
				// makes int.Parse throw OverflowException. Scaling by 100 leaves room for the
				// letter, e.g. "1234" becomes 123400.
				colValues.Add(int.Parse(mt.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture) * 100);

				if (mt.Groups["segment2"].Success)
				{
					// The letter's value is added to the same single value, so a lettered entry
					// sorts after its bare number, and before the next number as long as that
					// value stays under 100.
					colValues[0] += Sytato.Utility.Numerals.AlphabeticNumerals.ToInteger(mt.Groups["segment2"].Value);
				}
			}

			// A successful match always yields exactly one value, which is why PointToStringData
			// reads only Values[0].
			return colValues.ToArray();
		}

		/// <summary>
		/// Creates the specified instance.
		/// </summary>
		/// <param name="strName">The name of the instance.</param>
		private StrongsDataType(string strName) : base(strName)
		{
		}
	}
}
