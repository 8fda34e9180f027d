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
			: this(null, references)
		{
		}

		public ReferenceGroup(string strTitle, IEnumerable<DataTypeReference> references)
		{
			if (references == null)
				throw new ArgumentNullException("references");
			m_strTitle = strTitle;
			m_references = new List<DataTypeReference>(references).AsReadOnly();
		}

		/// <summary>Gets the group's title, or null for an untitled group.</summary>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>Gets the group's references.</summary>
		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_references; }
		}

		readonly string m_strTitle;
		readonly ReadOnlyCollection<DataTypeReference> m_references;
	}
}
