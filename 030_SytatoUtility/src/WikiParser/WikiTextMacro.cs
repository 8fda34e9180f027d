/*
 * Immutable value holding a wiki macro's name and optional value, parsed from text of the form
 * name((value)). Two macros are equal when both parts match.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.WikiParser
{
	public struct WikiTextMacro : IEquatable<WikiTextMacro>
	{
		/// <summary>
		/// If the text ends with "))" and contains "((", the name is the text before the first "(("
		/// and the value lies between it and the final "))". For example, "set((a))" gives nParens
		/// 3, Name "set", and Value "a" (start 5, length 8-3-4=1). Otherwise the whole text is the
		/// name and Value is null.
		/// </summary>
		public WikiTextMacro(string strMacro)
		{
			m_strName = strMacro;
			m_strValue = null;
			if (strMacro.EndsWith("))", StringComparison.Ordinal))
			{
				int nParens = strMacro.IndexOf("((", StringComparison.Ordinal);
				if (nParens >= 0)
				{
					m_strName = strMacro.Substring(0, nParens);
					m_strValue = strMacro.Substring(nParens + 2, strMacro.Length - nParens - 4);
				}
			}
		}

		public string Name
		{
			get { return m_strName; }
		}

		public string Value
		{
			get { return m_strValue; }
		}

		readonly string m_strName;
		readonly string m_strValue;

		public bool Equals(WikiTextMacro other)
		{
			return m_strName == other.m_strName && m_strValue == other.m_strValue;
		}

		public override bool Equals(object obj)
		{
			return obj is WikiTextMacro ? Equals((WikiTextMacro) obj) : false;
		}

		public override int GetHashCode()
		{
			// Null parts hash as 0, which stays consistent with Equals treating two nulls as
			// equal.
			return (m_strName == null ? 0 : m_strName.GetHashCode()) | (m_strValue == null ? 0 : m_strValue.GetHashCode());
		}

		public static bool operator ==(WikiTextMacro x, WikiTextMacro y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(WikiTextMacro x, WikiTextMacro y)
		{
			return !x.Equals(y);
		}
	}
}
