/*
 * Label property holding boolean values as a distinct, ordered set built from untyped input; each
 * value is rendered and serialized through RenderValue and SaveValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	public sealed class LabelBooleanProperty : LabelProperty<bool>
	{		
		public LabelBooleanProperty(string name, ICollection<object> value)
			: base(name, ConvertAndOrderValues(value))
		{
		}

		protected override string GetRenderedValue(bool value, Culture culture)
		{
			return RenderValue(value);
		}

		protected override string GetSerializedValue(bool value)
		{
			return SaveValue(value);
		}

		/// <summary>
		/// Collapses the input into one of four shared read-only collections, with false before
		/// true and duplicates dropped: {true, false, true} gives [false, true], and an empty input
		/// gives the empty set. Each item is unboxed, so anything but a boxed bool throws.
		/// </summary>
		private static ReadOnlyCollection<bool> ConvertAndOrderValues(ICollection<object> values)
		{
			Boolean fHasFalse = false, fHasTrue = false;
			foreach (var value in values)
			{
				if ((Boolean)value)
					fHasTrue = true;
				else
					fHasFalse = true;
			}
			if (fHasFalse)
			{
				if (fHasTrue)
					return s_falseAndTrue;
				else
					return s_false;
			}
			else
			{
				if (fHasTrue)
					return s_true;
				else
					return s_none;
			}
		}

		static readonly ReadOnlyCollection<Boolean> s_none = ListUtility.CreateReadOnlyCollection<Boolean>();
		static readonly ReadOnlyCollection<Boolean> s_false = ListUtility.CreateReadOnlyCollection(false);
		static readonly ReadOnlyCollection<Boolean> s_true = ListUtility.CreateReadOnlyCollection(true);
		static readonly ReadOnlyCollection<Boolean> s_falseAndTrue = ListUtility.CreateReadOnlyCollection(false, true);
	}
}
