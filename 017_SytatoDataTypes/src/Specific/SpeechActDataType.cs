using System;
using System.Globalization;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the speech act data type.
	/// </summary>
	public sealed class SpeechActDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="SpeechActDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "sa-locator")</param>
		// The split build registered it as DataTypeCreate("A43C337A-80B9-491c-BAE4-278633590600", "sa-locator", "Speech act", "Speech act");
		// Sytato.DataTypes registers data types in DataTypeInfo/index.xml, which does not name this one.
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// No check is made on strName here; Initialize must run before the instance is used.
			SpeechActDataType satdt = new SpeechActDataType(strName);
			satdt.Initialize();
			return satdt;
		}

		/// <summary>
		/// This method is called when the rendering process determines the reference case for a particular point. The data type instance can override to return a
		/// custom reference case that it will handle.
		/// </summary>
		/// <param name="point">The <see cref="NumericHierarchyReferencePoint"/> to be analyzed.</param>
		/// <returns>The determined reference case for this <paramref name="point"/>.</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			string strCase = base.DeterminePointRenderCase(point);
			// Only level-two cases are split by the first value, so the rendering setup must
			// define "infolevel2", "oblilevel2" and "conslevel2".
			if (strCase == "level2")
			{
				// The first value must be 1, 2 or 3; anything else throws instead of falling back
				// to the plain case.
				switch (point.Values[0])
				{
					case 1:
						strCase = "info" + strCase;
						break;
					case 2:
						strCase = "obli" + strCase;
						break;
					case 3:
						strCase = "cons" + strCase;
						break;
					default:
						throw new InvalidOperationException(string.Format("Unhandled value: {0}", point.Values[0]));
				}
			}
			return strCase;
		}

		/// <summary>
		/// This method is called when the rendering process determines the reference context types for a particular start and end point range. The data type instance can override to return custom reference 
		/// context types that it will handle.
		/// </summary>
		/// <param name="point">The <see cref="NumericHierarchyReferencePoint"/> that is the start of the range.</param>
		/// <param name="pointEnd">The <see cref="NumericHierarchyReferencePoint"/> that is the end of the range, or <c>null</c> if there is no end of the range.</param>
		/// <param name="context">The context that the points are to be rendered in; may be <c>null</c>.</param>
		/// <returns>The determined reference context types for the given <paramref name="point"/>, <paramref name="pointEnd"/>, and <paramref name="context"/>.</returns>
		protected override string DeterminePointRenderContextType(NumericHierarchyReferencePoint point, NumericHierarchyReferencePoint pointEnd, object context)
		{
			string strContextType = base.DeterminePointRenderContextType(point, pointEnd, context);
			if (strContextType == "none" || strContextType == "data-type")
				return strContextType; // These contexts are the same for all data types
			// Past the shared contexts, the context is assumed to be a NumericHierarchyReference;
			// any other object makes this cast throw.
			NumericHierarchyReferencePoint ptContext = ((NumericHierarchyReference)context).EndPoint;
			strContextType = "level" + ptContext.Values.Count.ToString(CultureInfo.InvariantCulture);
			int i;
			// This counts how many leading levels the start point, the optional end point and the
			// context share, stopping before the last level of each point, so that at least one
			// level stays to be shown.
			for (i = 0; true; i++)
			{
				if (point.Values.Count < i + 2)
					break; // If this point doesn't have enough levels to go any deeper then we're done
				if (pointEnd != null && pointEnd.Values.Count < i + 2)
					break; // If the end point doesn't have enough levels to go any deeper then we're done
				if (ptContext.Values.Count < i + 1 || point.Values[i] != ptContext.Values[i])
					break; // If the context doesn't match then we're done
				if (pointEnd != null && pointEnd.Values[i] != ptContext.Values[i])
					break; // If the end point doesnt match the context then we're done
			}
			// For example, with context 2.5 and the point 2.5.3, the loop stops at i = 2 and the
			// type becomes "level2same2"; with no shared level it stays "level2".
			if (i > 0)
				strContextType += "same" + InvariantConvert.ToInvariantString(i);
			return strContextType;
		}

		/// <summary>
		/// This method is called when the parsing process attempts to determine the reference context type to parse against. The data type can use the <paramref name="context"/> to determine the best 
		/// parsing to perform.
		/// </summary>
		/// <param name="context">It may be a <see cref="NumericHierarchyReference"/>, which is the previous "good reference" (and potentially a parameter from 
		/// the data type uri such as a book alteration) that the parse can be performed relative to, if there is one. It may also be a <see cref="NumericHierarchyReferencePoint"/>, which is the location in 
		/// which this link will exist, if there is one.</param>
		/// <returns>The reference context type to parse against.</returns>
		protected override string DetermineParseContextType(object context)
		{
			string strContext = base.DetermineParseContextType(context);
			if (strContext == "none" || strContext == "data-type")
				return strContext; // These contexts are the same for all data types
			// As in rendering, the context must be a NumericHierarchyReference at this point or
			// the cast throws.
			NumericHierarchyReferencePoint ptContext = ((NumericHierarchyReference)context).EndPoint;
			// An empty context end point gives no first level to key on, so parsing falls back to
			// the data-type context.
			if (ptContext.Values.Count == 0)
				return "data-type";
			// The first context value picks which level-one grammar to parse against; values other
			// than 1 to 3 throw.
			switch (ptContext.Values[0])
			{
				case 1:
					return "level1info";
				case 2:
					return "level1obli";
				case 3:
					return "level1cons";
				default:
					throw new InvalidOperationException(string.Format("Unhandled value in context: {0}", ptContext.Values[0]));
			}
		}

		/// <summary>
		/// This constructs an instance of the <see cref="SpeechActDataType"/>.
		/// </summary>
		/// <param name="strName">The data type name we are constructing for.</param>
		private SpeechActDataType(string strName) : base(strName) { }
	}
}
