using System;
using System.Data;

namespace Sytato.Utility.WikiParser.Data
{
	public static class DataColumnUtility
	{
		/// <summary>
		/// Get the value type of the given column.
		/// </summary>
		public static WikiRelationshipValueType? GetValueType(this DataColumn column)
		{
			// A missing property gives null; a stored value of another type makes the cast throw.
			return column.ExtendedProperties.ContainsKey(c_propValueType) ?
				(WikiRelationshipValueType?)column.ExtendedProperties[c_propValueType] : default(WikiRelationshipValueType?);
		}

		/// <summary>
		/// Set the value type of the given column.
		/// </summary>
		public static void SetValueType(this DataColumn column, WikiRelationshipValueType valueType)
		{
			column.ExtendedProperties[c_propValueType] = valueType;
		}

		/// <summary>
		/// Get whether the given column is "hidden", or not meant for UI display.
		/// </summary>
		public static bool IsHidden(this DataColumn column)
		{
			// Columns without the property are shown.
			return column.ExtendedProperties.ContainsKey(c_propHidden) ?
				(bool)column.ExtendedProperties[c_propHidden] : false;
		}

		/// <summary>
		/// Set whether the given column is "hidden", or not meant for UI display.
		/// </summary>
		public static void SetHidden(this DataColumn column, bool bHidden)
		{
			column.ExtendedProperties[c_propHidden] = bHidden;
		}

		/// <summary>
		/// Both keys live in the column's ExtendedProperties, shared with anything else using that
		/// table.
		/// </summary>
		const string c_propValueType = "ValueType";
		const string c_propHidden = "Hidden";
	}
}
