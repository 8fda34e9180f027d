using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A named set of references (a collection, a passage list, a separator in a list of ranges),
	/// convertible to another data type.
	/// </summary>
	public abstract class ReferenceRange : IEquatable<ReferenceRange>
	{
		/// <summary>
		/// True if the user made the range (as opposed to a built-in one).
		/// </summary>
		public abstract bool IsUserDefined { get; }

		/// <summary>
		/// True if the item only separates groups of ranges in a list.
		/// </summary>
		public abstract bool IsSeparator { get; }

		/// <summary>
		/// The built-in named range this is, if any.
		/// </summary>
		public abstract NamedBibleReferenceRange? Name { get; }

		/// <summary>
		/// The references as saved (before any conversion).
		/// </summary>
		public abstract ReadOnlyCollection<DataTypeReference> SavedReferences { get; }

		/// <summary>
		/// The references of the range (converted, for a converted range).
		/// </summary>
		public abstract ReadOnlyCollection<DataTypeReference> References { get; }

		public abstract string Title { get; }

		public abstract ReferenceRange ConvertTo(DataType dtConvertTo);

		/// <summary>
		/// True if a reference of the range, converted to the reference's data type, intersects it.
		/// </summary>
		public bool Intersects(DataTypeReference reference)
		{
			return reference != null && ConvertTo(reference.DataType).References.Any(x => x.Intersects(reference));
		}

		/// <summary>
		/// The references (in their order) that intersect the range.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> GetIntersectingReferences(ReadOnlyCollection<DataTypeReference> references)
		{
			return references.Where(Intersects).ToList().AsReadOnly();
		}

		public abstract bool Equals(ReferenceRange other);

		public override bool Equals(object obj)
		{
			return Equals(obj as ReferenceRange);
		}

		public abstract override int GetHashCode();

		public override string ToString()
		{
			return Title;
		}
	}
}
