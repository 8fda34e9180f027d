using System.Linq.Expressions;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Our model for Library Catalog groups.  The FieldName shows up as the column heading, and the Value shows up as the
	/// cell value for that specific grouping of records.  May also include record types preceeding the Value for certain representations
	/// e.g. All works of Shakespeare, cell  = e-book : On The Cheat (F) by Thomas Dekker
	/// </summary>
	[ObjectiveCVisible]
	public sealed class CatalogGroupedFieldModel : DataModel
	{
		/// <summary>
		/// Name of IsExpanded used when raising its change notification.
		/// </summary>
		public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName((CatalogGroupedFieldModel x) => x.IsExpanded);

		/// <summary>
		/// Built from either a resource field or an additional field, depending on the constructor
		/// used.
		/// </summary>
		readonly LibraryCatalogColumnHeader m_groupedField; //the resource field we are grouped by
		readonly string m_strValue; //the text representation of our value
		bool m_bIsExpanded;	//are we expanded or collapsed

		/// <summary>
		/// Constructor that takes a resource field and a concrete value.  Should be used with all those SytatoResourceFields that are not AdditionalFields
		/// </summary>
		/// <param name="resourceField">Field we are grouped by.</param>
		/// <param name="strGroupValue">String value for the group.</param>
		public CatalogGroupedFieldModel(ResourceField resourceField, string strGroupValue)
		{			
			m_strValue = strGroupValue;
			m_groupedField = LibraryCatalogColumnHeader.Create(resourceField);
		}

		/// <summary>
		/// Constructor that takes an additional field and a concrete value.  For use with AdditionalFields.
		/// </summary>
		/// <param name="additionalField">The additional field that we are grouped by</param>
		/// <param name="strGroupValue">The concrete value of this grouping.</param>
		public CatalogGroupedFieldModel(LibraryCatalogAdditionalField additionalField, string strGroupValue)
		{
			m_strValue = strGroupValue;
			m_groupedField = LibraryCatalogColumnHeader.Create(additionalField);
		}
		
		/// <summary>
		/// Gets the grouped field.
		/// </summary>
		public LibraryCatalogColumnHeader GroupedField
		{
			get
			{				
				return m_groupedField;
			}
		}

		/// <summary>
		/// Gets the group value.
		/// </summary>
		public string GroupValue
		{
			get
			{
				return m_strValue;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is expanded.
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				// Reading expansion state checks thread access first, so it must be read on the
				// owning thread.
				VerifyAccess();
				return m_bIsExpanded;
			}

			set
			{
				SetPropertyField(IsExpandedProperty, value, ref m_bIsExpanded);
			}
		}

		/// <summary>
		/// Returns the group value alone, so lists showing this model display only the value, not
		/// the field name.
		/// </summary>
		public override string ToString()
		{
			return m_strValue;
		}
	}
}
