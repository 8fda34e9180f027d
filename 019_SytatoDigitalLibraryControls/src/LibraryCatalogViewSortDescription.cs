using System;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// One sort of the library catalog view: by a record field or by an additional field, in one direction.
	/// The direction can be toggled in place; two descriptions of the same fields and direction are equal.
	/// </summary>
	public sealed class LibraryCatalogViewSortDescription : IEquatable<LibraryCatalogViewSortDescription>
	{
		public LibraryCatalogViewSortDescription(ResourceField? field, LibraryCatalogAdditionalField? fieldAdditional, LibraryCatalogSortDirection sortDirection)
		{
			Field = field;
			FieldAdditional = fieldAdditional;
			SortDirection = sortDirection;
		}

		public ResourceField? Field { get; private set; }

		public LibraryCatalogAdditionalField? FieldAdditional { get; private set; }

		public LibraryCatalogSortDirection SortDirection { get; set; }

		public bool Equals(LibraryCatalogViewSortDescription other)
		{
			return other != null && other.Field == Field && other.FieldAdditional == FieldAdditional && other.SortDirection == SortDirection;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LibraryCatalogViewSortDescription);
		}

		public override int GetHashCode()
		{
			return (Field.GetHashCode() * 31 + FieldAdditional.GetHashCode()) * 31 + SortDirection.GetHashCode();
		}
	}
}
