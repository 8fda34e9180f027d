/*
 * Holds one topical index result: its owning section, a title, short content and full content as
 * rich-text element lists, and an expand flag that raises change notification through the base
 * class. GetReferenceGroup turns the title into plain text and gathers the references found in the
 * full content only.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public class CatholicTopicalIndexResult : NotifyPropertyChangedBase
	{
		#region Properties

		/// <summary>
		/// Name passed with each IsExpanded change notification, taken from the property
		/// expression.
		/// </summary>
		public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName( ( CatholicTopicalIndexResult x ) => x.IsExpanded );

		readonly CatholicTopicalIndexSection m_section;
		readonly ReadOnlyCollection<RichTextElement> m_title;
		readonly ReadOnlyCollection<RichTextElement> m_content;
		readonly ReadOnlyCollection<RichTextElement> m_fullContent;

		bool m_isExpanded;

		#region Constructor

		/// <summary>
		/// Arguments are stored as given; Content and FullContent stay separate, and only
		/// FullContent feeds GetReferenceGroup.
		/// </summary>
		public CatholicTopicalIndexResult( CatholicTopicalIndexSection section, ReadOnlyCollection<RichTextElement> title, ReadOnlyCollection<RichTextElement> content, ReadOnlyCollection<RichTextElement> fullContent )
		{
			m_section = section;
			m_title = title;
			m_content = content;
			m_fullContent = fullContent;
		}

		#endregion Constructor

		#region Methods

		public ReferenceGroup GetReferenceGroup()
		{
			// Only RichTextReference elements count, and null references are dropped; for example,
			// text, reference A and a null reference give a group holding A.
			return new ReferenceGroup( RichTextToPlainText.Convert( m_title ), m_fullContent.OfType<RichTextReference>().Select( x => x.Reference ).WhereNotNull() );
		}

		#endregion Methods

		#region Indicies

		public CatholicTopicalIndexSection Section
		{
			get
			{
				return m_section;
			}
		}

		public ReadOnlyCollection<RichTextElement> Title
		{
			get
			{
				return m_title;
			}
		}

		public ReadOnlyCollection<RichTextElement> Content
		{
			get
			{
				return m_content;
			}
		}

		public ReadOnlyCollection<RichTextElement> FullContent
		{
			get
			{
				return m_fullContent;
			}
		}

		public bool IsExpanded
		{
			get
			{
				return m_isExpanded;
			}
			set
			{
				// Passes IsExpandedProperty to the base helper so listeners receive this
				// property's name.
				SetPropertyField( IsExpandedProperty, value, ref m_isExpanded );
			}
		}

		#endregion Indicies

		#endregion Properties
	}
}
