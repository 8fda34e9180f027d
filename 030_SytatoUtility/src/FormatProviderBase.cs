using System;
using System.Globalization;

namespace Sytato.Utility
{
	/// <summary>
	/// Base of custom format providers that handle some formats themselves and leave the rest to a fallback provider,
	/// so providers can be chained. Use with <c>string.Format(provider, "{0:greek}", 3)</c>.
	/// </summary>
	public abstract class FormatProviderBase : IFormatProvider, ICustomFormatter
	{
		/// <param name="fpFallback">The provider for formats this one does not handle; null means the current culture.</param>
		protected FormatProviderBase(IFormatProvider fpFallback)
		{
			m_fpFallback = fpFallback ?? CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Gets the provider for formats this one does not handle.
		/// </summary>
		protected IFormatProvider FallbackProvider
		{
			get { return m_fpFallback; }
		}

		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : m_fpFallback.GetFormat(formatType);
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			string result = FormatCore(format, arg);
			if (result != null)
				return result;

			ICustomFormatter fallbackFormatter = m_fpFallback.GetFormat(typeof(ICustomFormatter)) as ICustomFormatter;
			if (fallbackFormatter != null)
				return fallbackFormatter.Format(format, arg, m_fpFallback);

			IFormattable formattable = arg as IFormattable;
			if (formattable != null)
				return formattable.ToString(format, m_fpFallback);
			return arg == null ? "" : arg.ToString();
		}

		/// <summary>
		/// Formats the argument, or returns null to leave it to the fallback provider.
		/// </summary>
		protected abstract string FormatCore(string format, object arg);

		readonly IFormatProvider m_fpFallback;
	}
}
