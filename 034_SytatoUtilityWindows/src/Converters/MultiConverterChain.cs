using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Sytato.Utility.Windows.Converters
{
	/// <summary>
	/// This class defines a chain of converters which consists of a multi converter piped into a
	/// chain of single converters.
	/// </summary>
	[ContentProperty("Converters")]
	public sealed class MultiConverterChain : IMultiValueConverter
	{
		#region constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public MultiConverterChain()
		{
			m_listConverters = new Collection<IValueConverter>();
		}
		#endregion

		#region interface
		/// <summary>
		/// Gets the list of child converters.
		/// </summary>
		/// <returns>The list of child converters.</returns>
		public Collection<IValueConverter> Converters
		{
			get
			{
				return m_listConverters;
			}
		}

		/// <summary>
		/// Gets or sets the multi value converter.
		/// </summary>
		/// <returns>Tbe multi value converter.</returns>
		public IMultiValueConverter MultiValueConverter
		{
			get
			{
				return m_multiValueConverter;
			}
			set
			{
				m_multiValueConverter = value;
			}
		}

		/// <summary>
		/// Converts source values to a value for the binding target. The data binding engine calls
		/// this method when it propagates the values from source bindings to the binding target.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Call the Convert method of contained converter first.
			object value = MultiValueConverter.Convert(values, typeof(object), parameter, culture);

			// Chain the rest of converters.
			int cOf = m_listConverters.Count;
			// Each link receives the previous link's output; only the last is given the real
			// targetType, and the rest are asked for object.
			for (int i = 0; i < cOf; i++)
			{
				IValueConverter converter = m_listConverters[i];
				// Example: with maxValue 20, scale 10 and minValue 100 in the other converter,
				// this chain is unrelated; here, with two converters, the first gets
				// typeof(object) and the second targetType.
				value = converter.Convert(value, (i == (cOf - 1)) ? targetType : typeof(object), parameter, culture);

				// Don't continue if the result of the conversion was DoNothing.
				if (value == Binding.DoNothing)
					break;
			}

			// A DoNothing result stops the chain early and is returned as is, so the binding
			// leaves the target unchanged.
			return value;
		}

		/// <summary>
		/// Converts a value. The data binding engine calls this method when it propagates the values
		/// from source bindings to the binding target.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Process the converters in reverse order.
			object objValueToConvert = value;
			int cOf = m_listConverters.Count;
			// Converting back runs the single converters last to first, then the multi converter,
			// mirroring Convert.
			for (int i = cOf - 1; i >= 0; i--)
			{
				IValueConverter converter = m_listConverters[i];
				objValueToConvert = converter.ConvertBack(objValueToConvert, typeof(object), parameter, culture);

				// Don't continue if the result of the conversion was DoNothing.
				if (objValueToConvert == Binding.DoNothing)
					break;
			}

			// Call the ConvertBack method of contained multi converter last.
			return MultiValueConverter.ConvertBack(objValueToConvert, targetTypes, parameter, culture);
		}
		#endregion

		#region fields
		private Collection<IValueConverter> m_listConverters;
		private IMultiValueConverter m_multiValueConverter;
		#endregion
	}
}
