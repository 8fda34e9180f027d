using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// The header of a Library Catalog column: either a record field or one of the additional fields. Two headers
	/// of the same field are equal.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class LibraryCatalogColumnHeader : IEquatable<LibraryCatalogColumnHeader>
	{
		/// <summary>
		/// Creates the header of a record field.
		/// </summary>
		public static LibraryCatalogColumnHeader Create(ResourceField field)
		{
			return new LibraryCatalogColumnHeader(field, null);
		}

		/// <summary>
		/// Creates the header of an additional field.
		/// </summary>
		public static LibraryCatalogColumnHeader Create(LibraryCatalogAdditionalField field)
		{
			return new LibraryCatalogColumnHeader(null, field);
		}

		/// <summary>
		/// Gets the record field, or null for an additional field.
		/// </summary>
		public ResourceField? ResourceField
		{
			get { return m_resourceField; }
		}

		/// <summary>
		/// Gets the additional field, or null for a record field.
		/// </summary>
		public LibraryCatalogAdditionalField? AdditionalField
		{
			get { return m_additionalField; }
		}

		public bool Equals(LibraryCatalogColumnHeader other)
		{
			return other != null && other.m_resourceField == m_resourceField && other.m_additionalField == m_additionalField;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LibraryCatalogColumnHeader);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_resourceField.GetHashCode(), m_additionalField.GetHashCode());
		}

		public override string ToString()
		{
			return m_resourceField != null ? m_resourceField.ToString() : m_additionalField.ToString();
		}

		public static bool operator ==(LibraryCatalogColumnHeader left, LibraryCatalogColumnHeader right)
		{
			return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
		}

		public static bool operator !=(LibraryCatalogColumnHeader left, LibraryCatalogColumnHeader right)
		{
			return !(left == right);
		}

		private LibraryCatalogColumnHeader(ResourceField? resourceField, LibraryCatalogAdditionalField? additionalField)
		{
			m_resourceField = resourceField;
			m_additionalField = additionalField;
		}

		readonly ResourceField? m_resourceField;
		readonly LibraryCatalogAdditionalField? m_additionalField;
	}
}
