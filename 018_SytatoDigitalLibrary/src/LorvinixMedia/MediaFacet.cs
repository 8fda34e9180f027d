/*
 * Describes one facet of a search result: a field name, a display title, a reference flag and its
 * terms. The constructor fixes all four values, and they are only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	public sealed class MediaFacet
	{
		private readonly string m_title;
		private readonly string m_field;
		private readonly Boolean m_isReference;
		private readonly ReadOnlyCollection<MediaFacetTerm> m_terms;

		public MediaFacet([NotNull]string name, string display, IEnumerable<MediaFacetTerm> terms, Boolean isReference)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			m_field = name;
			m_isReference = isReference;
			// A null display falls back to the name, so name "topic" with display null gives Title
			// "topic".
			m_title = display ?? name;
			m_terms = terms.ToReadOnlyCollection();
		}

		public ReadOnlyCollection<MediaFacetTerm> Terms
		{
			get { return m_terms; }
		}

		public string Field
		{
			get { return m_field; }
		}

		public string Title
		{
			get { return m_title; }
		}

		public Boolean IsReference
		{
			get { return m_isReference; }
		}
	}
}
