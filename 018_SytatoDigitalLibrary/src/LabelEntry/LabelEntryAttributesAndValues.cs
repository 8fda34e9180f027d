/*
 * Pairs typed attribute values, each able to save itself as a string, with typed label attributes
 * whose CreateLabelEntryAttributeValue override wraps a raw value in the matching value class.
 * Each attribute passes its name, a LabelEntryAttributeType and a required flag to its base. The
 * boolean, number and string attributes fix the type, while the reference attribute takes it from
 * the caller. Values expose their content both typed and, through ILabelEntryAttributeValue, as
 * object.
 */
using System;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility.Invariant;

namespace Sytato.DigitalLibrary.LabelEntry
{
	public sealed class LabelEntryAttributeBooleanValue : LabelEntryAttributeValue<bool>
	{
		public LabelEntryAttributeBooleanValue(bool value)
			: base(value)
		{
		}

		public override string SaveToString() => Value.ToInvariantString();
	}

	public sealed class LabelEntryAttributeDoubleValue : LabelEntryAttributeValue<double>
	{
		/// <summary>
		/// Internal, so only this assembly can create double values, unlike the public boolean and
		/// string value constructors.
		/// </summary>
		internal LabelEntryAttributeDoubleValue(double value)
			: base(value)
		{
		}

		public override string SaveToString() => Value.ToInvariantString();
	}

	public sealed class LabelEntryAttributeReferenceValue<T> : LabelEntryAttributeValue<T>
		where T : DataTypeReference
	{
		public LabelEntryAttributeReferenceValue(T value)
			: base(value)
		{
		}

		/// <summary>
		/// Delegates to the reference's own SaveToString, which the DataTypeReference constraint on
		/// T makes available.
		/// </summary>
		public override string SaveToString() => Value.SaveToString();
	}

	public class LabelEntryAttributeStringValue : LabelEntryAttributeValue<string>
	{
		public LabelEntryAttributeStringValue(string value)
			: base(value)
		{
		}

		/// <summary>
		/// The string is stored and saved unchanged, so a null value saves as null.
		/// </summary>
		public override string SaveToString() => Value;
	}

	public abstract class LabelEntryAttributeValue<T> : ILabelEntryAttributeValue
	{
		/// <summary>
		/// Internal, so only classes in this assembly can derive from this base.
		/// </summary>
		internal LabelEntryAttributeValue(T value)
		{
			m_value = value;
		}

		/// <summary>
		/// The explicit implementation hands the value out as object for callers without T, and
		/// value types are boxed here.
		/// </summary>
		object ILabelEntryAttributeValue.Value => m_value;

		public T Value => m_value;

		public abstract string SaveToString();

		private readonly T m_value;
	}

	internal class LabelEntryBooleanAttribute : LabelEntryAttribute<bool>
	{
		public LabelEntryBooleanAttribute(string name, System.Collections.Generic.IEnumerable<bool> values, bool isRequired)
			: base(name, LabelEntryAttributeType.Boolean, values, isRequired)
		{
		}

		protected override ILabelEntryAttributeValue CreateLabelEntryAttributeValue(bool value) =>
			new LabelEntryAttributeBooleanValue(value);
	}

	internal class LabelEntryNullAttribute : LabelEntryAttribute
	{
		public LabelEntryNullAttribute(string name, bool isRequired)
			: base(name, LabelEntryAttributeType.Any, isRequired)
		{
		}

		/// <summary>
		/// This attribute has no values, so it builds the property directly; the cast picks which
		/// CreateProperty overload receives the null.
		/// </summary>
		public override LabelProperty ToLabelProperty() => LabelReference.CreateProperty(Name, (System.Collections.Generic.HashSet<object>) null);
	}

	internal class LabelEntryNumberAttribute : LabelEntryAttribute<double>
	{
		public LabelEntryNumberAttribute(string name, System.Collections.Generic.IEnumerable<double> values, bool isRequired)
			: base(name, LabelEntryAttributeType.Number, values, isRequired)
		{
		}

		protected override ILabelEntryAttributeValue CreateLabelEntryAttributeValue(double value) =>
			new LabelEntryAttributeDoubleValue(value);
	}

	public class LabelEntryReferenceAttribute : LabelEntryAttribute<DataTypeReference>
	{
		/// <summary>
		/// Takes the attribute type from the caller, so one class can stand for any reference kind.
		/// </summary>
		public LabelEntryReferenceAttribute(string name, System.Collections.Generic.IEnumerable<DataTypeReference> values, LabelEntryAttributeType type, bool isRequired)
			: base(name, type, values, isRequired)
		{
		}

		protected override ILabelEntryAttributeValue CreateLabelEntryAttributeValue(DataTypeReference value) =>
			new LabelEntryAttributeReferenceValue<DataTypeReference>(value);
	}

	internal sealed class LabelEntryStringAttribute : LabelEntryAttribute<string>
	{
		public LabelEntryStringAttribute(string name, System.Collections.Generic.IEnumerable<string> values, bool isRequired)
			: base(name, LabelEntryAttributeType.String, values, isRequired)
		{
		}

		protected override ILabelEntryAttributeValue CreateLabelEntryAttributeValue(string value) =>
			new LabelEntryAttributeStringValue(value);
	}
}
