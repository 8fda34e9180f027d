using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// A titled group of references a section found (e.g. the passages of one person or event);
	/// sections yield them from <see cref="GuideSection.GetReferenceGroups"/>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ReferenceGroup
	{
		public ReferenceGroup(IEnumerable<DataTypeReference> references)
			: this((string) null, references)
		{
		}

		public ReferenceGroup(string strTitle, IEnumerable<DataTypeReference> references)
			: this(strTitle == null ? new string[0] : new[] { strTitle }, references)
		{
		}

		/// <summary>A heading with no references of its own (e.g. an outline's title before its points' groups).</summary>
		public ReferenceGroup(string strTitle)
			: this(strTitle, new DataTypeReference[0])
		{
		}

		/// <summary>A group under several headings (the first is its <see cref="Title"/>).</summary>
		public ReferenceGroup(IEnumerable<string> headings, IEnumerable<DataTypeReference> references)
		{
			if (headings == null)
				throw new ArgumentNullException("headings");
			if (references == null)
				throw new ArgumentNullException("references");
			m_headings = new List<string>(headings).AsReadOnly();
			m_strTitle = m_headings.Count == 0 ? null : m_headings[0];
			m_references = new List<DataTypeReference>(references).AsReadOnly();
		}

		/// <summary>Gets the group's title, or null for an untitled group.</summary>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>Gets the group's headings (none for an untitled group).</summary>
		public ReadOnlyCollection<string> Headings
		{
			get { return m_headings; }
		}

		/// <summary>Gets the group's references.</summary>
		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_references; }
		}

		readonly string m_strTitle;
		readonly ReadOnlyCollection<string> m_headings;
		readonly ReadOnlyCollection<DataTypeReference> m_references;
	}
}
