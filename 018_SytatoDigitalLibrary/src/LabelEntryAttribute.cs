using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.LabelEntry;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Abstract class for a Sytato.DigitalLibrary.Label attribute.
	/// </summary>
	/// <threadsafety static="true" instance="true" />
	/// <remarks>
	/// Has six subclasses, for the different attribute types. Create one with the Create*() factory methods.
	/// </remarks>
	public abstract class LabelEntryAttribute
	{
		/// <summary>
		/// Name, type and required status are fixed at construction, and no check is made on name.
		/// Values can be replaced only by subclasses.
		/// </summary>
		private readonly string m_name;
		private readonly LabelEntryAttributeType m_type;
		private readonly bool m_isRequired;

		/// <summary>
		/// Returns the name of the attribute.
		/// </summary>
		public string Name { get { return m_name; } }

		/// <summary>
		/// Returns the required status of the attribute.
		/// </summary>
		public bool IsRequired { get { return m_isRequired; } }

		/// <summary>
		/// Gets the type of the attribute object.
		/// </summary>
		public LabelEntryAttributeType Type
		{
			get { return m_type; }
		}

		/// <summary>
		/// Returns the values of the attribute.
		/// </summary>
		public ReadOnlyCollection<ILabelEntryAttributeValue> Values { get; protected set; }

		/// <summary>
		/// Retrieves the string values of the attribute.
		/// </summary>
		public ReadOnlyCollection<string> GetStringValues()
		{
			// A null Values gives an empty list rather than an exception. Each value keeps its
			// position, and each uses its own SaveToString, so a list value becomes one
			// semicolon-joined string.
			return ListUtility.EmptyIfNull(Values).Select(x => x.SaveToString()).ToReadOnlyCollection();
		}

		/// <summary>
		/// Returns a LabelProperty that has the same name as this attribute, and where the set of
		/// values is the typed values instead of all the values just being strings.
		/// 
		/// This is used for serializing the label as XML.
		/// </summary>
		public abstract LabelProperty ToLabelProperty();

		/// <summary>
		/// Factory method for creating a string attribute.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="values">Values for the attrubute.</param>
		/// <param name="isRequired">Required status of the attribute.</param>
		public static LabelEntryAttribute CreateString(string name, IEnumerable<string> values, bool isRequired)
		{
			return new LabelEntryStringAttribute(name, values, isRequired);
		}

		/// <summary>
		/// Factory method for creating a number attribute.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="values">Values for the attrubute.</param>
		/// <param name="isRequired">Required status of the attribute.</param>
		public static LabelEntryAttribute CreateNumber(string name, IEnumerable<double> values, bool isRequired)
		{
			return new LabelEntryNumberAttribute(name, values, isRequired);
		}

		/// <summary>
		/// Factory method for creating a boolean attribute.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="values">Values for the attrubute.</param>
		/// <param name="isRequired">Required status of the attribute.</param>
		public static LabelEntryAttribute CreateBoolean(string name, IEnumerable<bool> values, bool isRequired)
		{
			return new LabelEntryBooleanAttribute(name, values, isRequired);
		}

		/// <summary>
		/// Factory method for creating a list attribute.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="values">Values for the attrubute.</param>
		/// <param name="isRequired">Required status of the attribute.</param>
		public static LabelEntryAttribute CreateList(string name, IEnumerable<IEnumerable<string>> values, bool isRequired)
		{
			return new LabelEntryListAttribute(name, values, isRequired);
		}

		/// <summary>
		/// Factory method for creating a list instance attribute.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="stringAttributeValues">Values for the attrubute.</param>
		/// <param name="isRequired">Required status of the attribute.</param>
		/// <param name="validValues">All valid values for this attribute.</param>
		public static LabelEntryAttribute CreateListInstance(
			string name, 
			ReadOnlyCollection<string> stringAttributeValues, 
			bool isRequired, 
			ReadOnlyCollection<string> validValues)
		{
			return new LabelEntryListInstanceAttribute(name, stringAttributeValues, isRequired, validValues);
		}

		/// <summary>
		/// Factory method for creating a untyped attribute.
		/// </summary>
		/// <param name="name">Name of the attribute.</param>
		/// <param name="isRequired">Required status of the attribute.</param>
		public static LabelEntryAttribute CreateUntyped(string name, bool isRequired)
		{
			return new LabelEntryNullAttribute(name, isRequired);
		}

		/// <summary>
		/// Subclasses pass their own type tag. The base does not check that the tag matches the
		/// subclass.
		/// </summary>
		protected LabelEntryAttribute(string name, LabelEntryAttributeType type, bool isRequired)
		{
			m_name = name;
			m_type = type;
			m_isRequired = isRequired;
		}
	}

	/// <summary>
	/// Abstract class for a typed LabelEntryAttribute.
	/// </summary>
	/// <threadsafety static="true" instance="true" />
	public abstract class LabelEntryAttribute<T> : LabelEntryAttribute
	{
		/// <summary>
		/// Called once for each input value while the base constructor runs, before any field set
		/// in the subclass constructor body exists. The override must not depend on such fields.
		/// </summary>
		protected abstract ILabelEntryAttributeValue CreateLabelEntryAttributeValue(T value);

		/// <summary>
		/// Values are gathered into a HashSet, so equal typed values merge and order is lost. Two
		/// entries of 1.0 give a property with one value.
		/// </summary>
		public override LabelProperty ToLabelProperty()
		{
			return LabelReference.CreateProperty(Name, new HashSet<object>(ListUtility.EmptyIfNull(Values).Select(v => v.Value)));
		}

		/// <summary>
		/// values must not be null: Select would throw. It is enumerated once, here, and the result
		/// is kept as a read-only copy.
		/// </summary>
		protected LabelEntryAttribute(string name, LabelEntryAttributeType type, IEnumerable<T> values, bool isRequired)
			: base(name, type, isRequired)
		{
			Values = values.Select(CreateLabelEntryAttributeValue).ToReadOnlyCollection();
		}
	}
}
