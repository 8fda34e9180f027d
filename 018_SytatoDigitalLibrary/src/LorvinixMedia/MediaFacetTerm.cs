/*
 * Holds one facet value with an optional display title and an optional count. Value must be
 * non-null.
 */
using System;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	public sealed class MediaFacetTerm
	{
		private readonly string m_title;
		private readonly string m_value;
		private readonly int? m_count;

		public MediaFacetTerm([NotNull]string value, string display, int? count)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			m_value = value;
			m_count = count;
			// Unlike MediaFacet, this title has no fallback, so Title is null whenever display is
			// null.
			m_title = display;
		}

		public string Value
		{
			get { return m_value; }
		}

		public int? Count
		{
			get { return m_count; }
		}

		public string Title
		{
			get { return m_title; }
		}
	}
}
