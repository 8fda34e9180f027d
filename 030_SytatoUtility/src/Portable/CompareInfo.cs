/*
 * GetSortKey builds a SortKey that holds the source string and the key bytes taken from the
 * framework's own culture sort key. The obsolete warning is silenced around that one call.
 */
using System;
using System.Globalization;

namespace Sytato.Utility.Portable
{
	[Obsolete]
	public static class CompareInfoUtility
	{
		public static SortKey GetSortKey( this CompareInfo compareInfo, string source, CompareOptions options = CompareOptions.None )
		{
			return new SortKey( compareInfo, source, options );
		}
	}

	[Obsolete]
	public sealed class SortKey
	{
		internal SortKey( CompareInfo compareInfo, string source, CompareOptions options )
		{
			m_source = source;
#pragma warning disable 618
			// Only the KeyData bytes are kept; the framework SortKey object itself is not stored.
			m_keyData = compareInfo.GetSortKey( source, options ).KeyData;
#pragma warning restore 618
		}

		public byte[] KeyData
		{
			get
			{
				return m_keyData;
			}
		}

		public string OriginalString
		{
			get
			{
				return m_source;
			}
		}

		private readonly byte[] m_keyData;
		private readonly string m_source;
	}
}
