using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sytato.Utility
{
	/// <summary>
	/// Builds URIs from patterns such as "http://x/books/{id}?lang={lang}": each {name} is replaced with the
	/// percent-encoded value of the parameter of that name, and the other parameters that are not null are added to the
	/// query string. Values are percent-encoded as RFC 3986 recommends (uppercase hex digits).
	/// </summary>
	public static class UriUtility
	{
		/// <summary>
		/// Fills the pattern from alternating parameter names and values.
		/// </summary>
		/// <exception cref="ArgumentException">The names and values are not in pairs.</exception>
		public static Uri FromPattern(string pattern, params string[] namesAndValues)
		{
			if (namesAndValues.Length % 2 != 0)
				throw new ArgumentException("Parameter names and values must come in pairs.", "namesAndValues");
			return FromPattern(pattern, Enumerable.Range(0, namesAndValues.Length / 2)
				.Select(i => new KeyValuePair<string, object>(namesAndValues[2 * i], namesAndValues[2 * i + 1])));
		}

		/// <summary>
		/// Fills the pattern from the public properties of an object (such as an anonymous object).
		/// </summary>
		public static Uri FromPattern(string pattern, object parameters)
		{
			return FromPattern(pattern, TypeDescriptor.GetProperties(parameters).Cast<PropertyDescriptor>()
				.Select(x => new KeyValuePair<string, object>(x.Name, x.GetValue(parameters))));
		}

		/// <summary>
		/// Fills the pattern from name/value pairs; values are rendered in the invariant culture (booleans as "true" and
		/// "false").
		/// </summary>
		public static Uri FromPattern(string pattern, IEnumerable<KeyValuePair<string, object>> parameters)
		{
			var values = new Dictionary<string, string>();
			var order = new List<string>();
			foreach (var pair in parameters)
			{
				if (!values.ContainsKey(pair.Key))
					order.Add(pair.Key);
				values[pair.Key] = RenderValue(pair.Value);
			}

			var used = new HashSet<string>();
			string strUri = s_rePlaceholder.Replace(pattern, match =>
			{
				string strName = match.Groups[1].Value;
				string strValue;
				if (!values.TryGetValue(strName, out strValue))
					throw new ArgumentException("No value for the placeholder {" + strName + "}.", "parameters");
				used.Add(strName);
				return UrlEncoding.Encode(strValue ?? "", s_settings);
			});

			var sb = new StringBuilder(strUri);
			foreach (string strName in order.Where(x => !used.Contains(x) && values[x] != null))
			{
				sb.Append(sb.ToString().IndexOf('?') == -1 ? '?' : '&');
				sb.Append(UrlEncoding.Encode(strName, s_settings)).Append('=').Append(UrlEncoding.Encode(values[strName], s_settings));
			}
			return new Uri(sb.ToString());
		}

		private static string RenderValue(object value)
		{
			if (value == null)
				return null;
			if (value is bool)
				return (bool) value ? "true" : "false";
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}

		static readonly UrlEncodingSettings s_settings = new UrlEncodingSettings { UppercaseHexDigits = true };
		static readonly Regex s_rePlaceholder = new Regex(@"\{(\w+)\}", RegexOptions.CultureInvariant);

		/// <summary>
		/// Appends the query (name=value pairs joined by '&amp;') to the builder's query, after an '&amp;' when it has one.
		/// </summary>
		public static void AppendQuery(this UriBuilder builder, string query)
		{
			string existing = builder.Query.TrimStart('?');
			builder.Query = existing.Length == 0 ? query : existing + "&" + query;
		}
	}
}
