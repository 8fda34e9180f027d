/*
 * Abstract base for a position inside a resource. Derived classes supply the article, contents
 * entry, text range, offset, string form, equality and ordering. This class maps the operators and
 * the non-generic comparison onto those members through the ObjectImpl and ComparableImpl helpers.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	[ObjectiveCVisible]
	public abstract class ResourcePosition : ResourceObject, IEquatable<ResourcePosition>, IComparable<ResourcePosition>, IComparable
	{
		public abstract ResourceDisplayArticle DisplayArticle { get; }
		public abstract ResourceContentsEntry ContentsEntry { get; }
		public abstract ResourceTextRange TextRange { get; }
		public abstract int? IndexedOffset { get; }
		public abstract string SaveToString();
		public abstract bool Equals(ResourcePosition other);
		public abstract override bool Equals(object obj);
		public abstract override int GetHashCode();
        public abstract int CompareTo(ResourcePosition other);

		/// <summary>
		/// Derived classes that can report a relative position override this, and the base returns
		/// null.
		/// </summary>
		public virtual float? RelativeResourcePosition
		{
			get { return null; }
		}

		[Obsolete("Use SaveToString.")]
		public virtual string SaveToLegacyString()
		{
			return string.Empty;
		}

		/// <summary>
		/// Non-generic comparison goes to ComparableImpl with this instance, so sorting through
		/// IComparable uses the same helper as the relational operators.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject(this, obj);
		}

		public static bool operator ==(ResourcePosition left, ResourcePosition right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator !=(ResourcePosition left, ResourcePosition right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}

		/// <summary>
		/// The ordering operators depend on the derived CompareTo, which must agree with the
		/// derived Equals because equality and ordering go to different helpers.
		/// </summary>
		public static bool operator <(ResourcePosition left, ResourcePosition right)
		{
			return ComparableImpl.OperatorLessThan(left, right);
		}

		public static bool operator >(ResourcePosition left, ResourcePosition right)
		{
			return ComparableImpl.OperatorGreaterThan(left, right);
		}

		public static bool operator <=(ResourcePosition left, ResourcePosition right)
		{
			return ComparableImpl.OperatorLessThanOrEqual(left, right);
		}

		public static bool operator >=(ResourcePosition left, ResourcePosition right)
		{
			return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
		}

		protected ResourcePosition(Resource resource) : base(resource)
		{
		}
	}
}
