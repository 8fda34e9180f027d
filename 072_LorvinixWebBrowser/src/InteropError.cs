/*
 * Exception that carries an error name alongside its message, built directly, from another
 * exception's type name, or from a JSON token's "name" and "message" fields.
 */
#region Using Directives

using System;
using Newtonsoft.Json.Linq;

#endregion

namespace Lorvinix.WebBrowser
{
	public class InteropError : Exception
	{
		private readonly string m_name;

		public InteropError(string name, string message) : base(message)
		{
			m_name = name;
		}

		public InteropError(Exception other) : this(other.GetType().Name, other.Message)
		{
		}

		public InteropError(JToken other) : this(other.Value<string>("name"), other.Value<string>("message"))
		{
		}

		public string Name
		{
			get { return m_name; }
		}
	}
}
