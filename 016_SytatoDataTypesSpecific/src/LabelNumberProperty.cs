/*
 * Label property holding numeric values as a sorted read-only collection of doubles; each value is
 * rendered and serialized through RenderValue and SaveValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class LabelNumberProperty : LabelProperty<Double>
	{		
		public LabelNumberProperty(string name, ICollection<object> value)
			: base(name, ConvertAndOrderValues(value))
		{
		}

		protected override string GetRenderedValue(double value, Culture culture)
		{
			return RenderValue(value);
		}

		protected override string GetSerializedValue(double value)
		{
			return SaveValue(value);
		}

		/// <summary>
		/// Unboxes each item to Double, so a boxed int throws; duplicates are kept and the order is
		/// ascending, so {3, 1, 3} gives [1, 3, 3].
		/// </summary>
		private static ReadOnlyCollection<double> ConvertAndOrderValues(ICollection<object> values)
		{
			// Get all values into arrays, then sort.
			var items = new Double[values.Count];
			int i = 0;
			foreach (var value in values)
				items[i++] = (Double)value;

			Array.Sort(items);

			return items.AsReadOnly();
		}
	}
}
