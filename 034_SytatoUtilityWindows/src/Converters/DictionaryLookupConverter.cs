#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Wintellect.PowerCollections;

#endregion

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// A converter that is lookup-driven.  You setup the dictionary lookup table
	/// and the DictionaryLookupConverter.Convert will look-up the proper output
	/// based on the input.
	/// </summary>
	public sealed class DictionaryLookupConverter : DictionaryBase<object, object>,
		IValueConverter
	{
		#region Fields

		private readonly Dictionary<object, object> m_dict;
		private bool m_bAutoFreeze;

		private object m_objDefaultKey;

		#endregion

		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public DictionaryLookupConverter()
		{
			m_dict = new Dictionary<object, object>();
			// Freezing stored values is on by default, which lets them be shared across threads
			// and elements without change notification.
			m_bAutoFreeze = true;
		}

		#endregion

		#region Properties

		public object DefaultKey
		{
			get { return m_objDefaultKey; }
			set { m_objDefaultKey = value; }
		}

		/// <summary>
		/// Get/set auto freeze state
		/// </summary>
		/// <remarks>
		/// When this property is true, the newly added values are automatically
		/// frozen if they are Freezable objects.  (Clear does not "unfreeze" anything.)
		/// </remarks>
		public bool AutoFreeze
		{
			get { return m_bAutoFreeze; }
			set { m_bAutoFreeze = value; }
		}

		#endregion

		#region IValueConverter Members

		/// <summary>
		/// The Convert method looks-up the input value in the internal lookup table.
		/// </summary>
		/// <param name="value">
		/// The input value, which will be used as a key into the lookup dictionary.
		/// <para />
		/// If value is not found in the lookup dictionary, the DefaultKey is tried (see
		/// the DefaultKey property).  If the DefaultKey is specified and cannot be found
		/// in the lookup dictionary, null is returned.
		/// </param>
		/// <param name="targetType">The data type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>The associated dictionary lookup value, or null when not found.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;

			object mappedValue;
			// A found key wins even when its stored value is null; only a missing key falls
			// through to DefaultKey.
			if (m_dict.TryGetValue(value, out mappedValue))
				return mappedValue;

			if (m_objDefaultKey != null)
				if (m_dict.TryGetValue(m_objDefaultKey, out mappedValue))
					return mappedValue;

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Conversion is one-way; UnsetValue tells the binding engine no value was produced.
			return DependencyProperty.UnsetValue;
		}

		#endregion

		#region DictionaryBase<object,object> Members

		public override int Count
		{
			get { return m_dict.Count; }
		}

		public override IEnumerator<KeyValuePair<object, object>> GetEnumerator()
		{
			return m_dict.GetEnumerator();
		}

		public override bool TryGetValue(object key, out object value)
		{
			if (key == null)
			{
				value = null;
				return false;
			}
			return m_dict.TryGetValue(key, out value);
		}

		public override void Clear()
		{
			m_dict.Clear();
		}

		public override bool Remove(object key)
		{
			// Ignore attempts to remove null keys.
			if (key == null)
				return false;
			return m_dict.Remove(key);
		}

		public override object this[object key]
		{
			// Unlike TryGetValue, reading a missing or null key throws.
			get { return m_dict[key]; }
			set
			{
				m_dict[key] = value;
				// Freezing happens after the store, so a value that cannot freeze is still kept,
				// just unfrozen.
				if (m_bAutoFreeze)
				{
					var freezable = value as Freezable;
					if ((freezable != null) && freezable.CanFreeze && !freezable.IsFrozen)
						freezable.Freeze();
				}
			}
		}

		#endregion
	}
}
