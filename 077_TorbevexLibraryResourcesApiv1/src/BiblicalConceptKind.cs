using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// A kind of biblical concept.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(BiblicalConceptKindJsonConverter))]
	public struct BiblicalConceptKind : IEquatable<BiblicalConceptKind>
	{
		/// <summary>
		/// Creates a new BiblicalConceptKind.
		/// </summary>
		public BiblicalConceptKind(string value) => m_value = value;

		/// <summary>
		/// The BiblicalConceptKind as a string.
		/// </summary>
		public override string ToString() => m_value ?? "";

		public static readonly BiblicalConceptKind Animal = new BiblicalConceptKind("animal");

		public static readonly BiblicalConceptKind Belief = new BiblicalConceptKind("belief");

		public static readonly BiblicalConceptKind Deity = new BiblicalConceptKind("deity");

		public static readonly BiblicalConceptKind Language = new BiblicalConceptKind("language");

		public static readonly BiblicalConceptKind Measure = new BiblicalConceptKind("measure");

		public static readonly BiblicalConceptKind None = new BiblicalConceptKind("none");

		public static readonly BiblicalConceptKind Object = new BiblicalConceptKind("object");

		public static readonly BiblicalConceptKind Person = new BiblicalConceptKind("person");

		public static readonly BiblicalConceptKind People = new BiblicalConceptKind("people");

		public static readonly BiblicalConceptKind Place = new BiblicalConceptKind("place");

		public static readonly BiblicalConceptKind Plant = new BiblicalConceptKind("plant");

		public static readonly BiblicalConceptKind Writing = new BiblicalConceptKind("writing");

		/// <summary>
		/// True if this is a valid value.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// The list of valid values.
		/// </summary>
		public static IReadOnlyList<BiblicalConceptKind> GetValues() => s_values;

		/// <summary>
		/// Indicates whether the BiblicalConceptKind is equal to the specified one.
		/// </summary>
		public bool Equals(BiblicalConceptKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Indicates whether the BiblicalConceptKind is equal to the specified one.
		/// </summary>
		public override bool Equals(object obj) => obj is BiblicalConceptKind && Equals((BiblicalConceptKind) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Indicates whether the left BiblicalConceptKind is equal to the right one.
		/// </summary>
		public static bool operator ==(BiblicalConceptKind left, BiblicalConceptKind right) => left.Equals(right);

		/// <summary>
		/// Indicates whether the left BiblicalConceptKind is not equal to the right one.
		/// </summary>
		public static bool operator !=(BiblicalConceptKind left, BiblicalConceptKind right) => !left.Equals(right);

		/// <summary>
		/// Converts BiblicalConceptKind to JSON.
		/// </summary>
		public sealed class BiblicalConceptKindJsonConverter : Facility.Core.ServiceEnumJsonConverter<BiblicalConceptKind>
		{
			/// <summary>
			/// Creates the BiblicalConceptKind for the specified raw value.
			/// </summary>
			protected override BiblicalConceptKind CreateCore(string value) => new BiblicalConceptKind(value);
		}

		static readonly ReadOnlyCollection<BiblicalConceptKind> s_values = new ReadOnlyCollection<BiblicalConceptKind>(new[]
		{
			Animal,
			Belief,
			Deity,
			Language,
			Measure,
			None,
			Object,
			Person,
			People,
			Place,
			Plant,
			Writing,
		});
		readonly string m_value;
	}
}
