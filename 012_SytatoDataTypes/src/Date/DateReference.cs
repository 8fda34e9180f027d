/*
 * Abstract base for date references, both points and ranges. It sends the untyped
 * DataTypeReference equality and comparison members to typed abstract overloads, converting
 * arguments through DataType.CastReference. Comparison is chosen by whether the other reference is
 * a range, and range relations use a shared hierarchy algorithm over DateReferencePoint. It also
 * converts the start, past-end and duration to fractional years.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// This is the base class for all the Date References that represent a Point/Range in the
	/// specialized DateTree.
	/// </summary>
	[Serializable]
	public abstract class DateReference : DataTypeReference, IEquatable<DateReference>, IComparable<DateReference>, IComparable<DateReferencePoint>, IComparable<DateReferenceRange>, IStandardRangedReferenceDefinition<DateReferencePoint>
	{
		/// <summary>
		/// The DateDataType
		/// </summary>
		public abstract DateDataType DataType { get; }

		public abstract DateReferencePoint StartPoint { get; }

		public abstract DateReferencePoint EndPoint { get; }

		public abstract DatePeriod GetPeriod();

		public abstract bool Equals(DateReference other);

		public abstract int CompareTo(DateReferencePoint other);

		public abstract int CompareTo(DateReferenceRange other);

		public abstract override string SaveToString();

		public abstract override int GetHashCode();

		public abstract int ComparePastEndTo(DateReference other);

		public abstract int ComparePastEndToPastEnd(DateReference other);

		#region DataTypeReference Members

		public override bool Equals(DataTypeReference other)
		{
			// An argument that is not a DateReference is passed on as null, so the abstract Equals
			// decides how such values compare.
			return Equals(other as DateReference);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DateReference);
		}

		public override int CompareTo(DataTypeReference other)
		{
			// "other" is the parameter name given to CastReference when it converts the argument.
			return CompareTo(DataType.CastReference(other, "other"));
		}

		public override int CompareTo(object obj)
		{
			return ComparableImpl.CompareToObject<DataTypeReference>(this, obj);
		}

		public int CompareTo(DateReference other)
		{
			// A null reference sorts before any reference, so this returns 1.
			if (ReferenceEquals(other, null))
			{
				return 1;
			}

			// Dispatches on IsRange to the point or range overload that each subclass implements.
			return other.IsRange ? CompareTo((DateReferenceRange)other) : CompareTo((DateReferencePoint)other);
		}

		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			return CompareToRange(DataType.CastReference(other, "other"));
		}

		public RangeCompare CompareToRange(DateReference other)
		{
			// Works out overlap and containment from the two references' start and end points
			// through the shared hierarchy algorithm.
			return DataTypeAlgorithms.HierarchyReferenceCompareToRange<DateReferencePoint>(this, other);
		}

		public sealed override bool Intersects(DataTypeReference other)
		{
			return Intersects(DataType.CastReference(other, "other"));
		}

		public bool Intersects(DateReference other)
		{
			return CompareToRange(other).Intersects;
		}

		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(DataType.CastReference(other, "other"));
		}

		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(DataType.CastReference(other, "other"));
		}

		#endregion

		#region ISerializable Members

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		#endregion

		#region DataType Members

		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// Byte encoding is left to the data type, which receives this reference, the buffer
			// and the offset.
			return DataType.ReferenceToBytes(this, aby, nOffset);
		}

		#endregion

		/// <summary>
		/// Return the start of the reference as number of years.
		/// </summary>
		public double GetStartAsAstronomicalYear()
		{
			return StartPoint.GetCopyOfData().ToDouble();
		}

		/// <summary>
		/// Return the past end of the reference as number of years.
		/// </summary>
		public double GetPastEndAsAstronomicalYear()
		{
			// Uses the point after EndPoint, so the end point's whole span is included.
			return EndPoint.GetNextPointData().ToDouble();
		}

		/// <summary>
		/// Return the duration of the reference as number of years.
		/// </summary>
		public double GetDurationInYears()
		{
			// If the start converts to 1990.0 and the point after the end converts to 2000.0, the
			// result is 10.0 years.
			return GetPastEndAsAstronomicalYear() - GetStartAsAstronomicalYear();
		}

		protected override DataType DataTypeCore
		{
			// Exposes the typed DataType to the base class through DataTypeCore.
			get { return DataType; }
		}
			
		#region Constructors

		protected DateReference()
		{
		}

		/// <summary>
		/// required to impliment ISerializable
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		protected DateReference(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
