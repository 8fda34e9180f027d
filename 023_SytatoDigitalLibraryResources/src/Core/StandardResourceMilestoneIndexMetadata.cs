/*
 * Describes a milestone index that is keyed either by a data type reference or by headwords in a
 * language. Each setter sets Kind to match, and the checks in the setters keep the two keys from
 * both being set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
	public sealed class StandardResourceMilestoneIndexMetadata : IResourceMilestoneIndexMetadata
	{
		public ResourceMilestoneKind Kind { get; private set; }

		public string DataTypeName
		{
			get { return m_strDataTypeName; }
			set
			{
				// Fails once a non-neutral headword language has been set, so a reference index
				// can't also be a headword index.
				Verify.IsTrue( m_language == LanguageName.Neutral );
				m_strDataTypeName = value;
				Kind = ResourceMilestoneKind.Reference;
			}
		}

		public LanguageName HeadwordLanguage
		{
			get { return m_language; }
			set
			{
				// Fails once a data type name has been set; setting HeadwordLanguage to Neutral
				// first still lets DataTypeName be set later.
				Verify.IsNull( m_strDataTypeName );
				m_language = value;
				Kind = ResourceMilestoneKind.Headword;
			}
		}

		public int Priority { get; set; }

		public IEnumerable<string> Supersets
		{
			get { return m_listSupersets; }
			// The sequence is copied into a read-only list, so later changes to the source don't
			// show; null stays null.
			set { m_listSupersets = value != null ? value.ToList().AsReadOnly() : null; }
		}

		ReadOnlyCollection<string> IResourceMilestoneIndexMetadata.Supersets { get { return m_listSupersets; } }

		private string m_strDataTypeName;
		private LanguageName m_language;
		private ReadOnlyCollection<string> m_listSupersets;
	}
}
