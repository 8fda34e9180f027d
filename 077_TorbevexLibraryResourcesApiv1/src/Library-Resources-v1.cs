#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1
{
	using System;

	/// <summary>
	/// GENDERS
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(BiblicalPersonGender.BiblicalPersonGenderJsonConverter))]
	public struct BiblicalPersonGender : IEquatable<BiblicalPersonGender>
	{
		private readonly string m_value;

		public BiblicalPersonGender(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(BiblicalPersonGender other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is BiblicalPersonGender && Equals((BiblicalPersonGender) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(BiblicalPersonGender left, BiblicalPersonGender right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(BiblicalPersonGender left, BiblicalPersonGender right)
		{
			return !left.Equals(right);
		}

		public bool IsDefined()
		{
			return s_values.Contains(this);
		}

		public static global::System.Collections.Generic.IReadOnlyList<BiblicalPersonGender> GetValues()
		{
			return s_values;
		}

		public sealed class BiblicalPersonGenderJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<BiblicalPersonGender>
		{
			protected override BiblicalPersonGender CreateCore(string value)
			{
				return new BiblicalPersonGender(value);
			}
		}

		/// <summary>
		/// female
		/// </summary>
		public static readonly BiblicalPersonGender Female = new BiblicalPersonGender("female");

		/// <summary>
		/// male
		/// </summary>
		public static readonly BiblicalPersonGender Male = new BiblicalPersonGender("male");

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPersonGender> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPersonGender>(new[] { Female, Male });
	}

	/// <summary>
	/// KINDS
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(BiblicalPersonKind.BiblicalPersonKindJsonConverter))]
	public struct BiblicalPersonKind : IEquatable<BiblicalPersonKind>
	{
		private readonly string m_value;

		public BiblicalPersonKind(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(BiblicalPersonKind other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is BiblicalPersonKind && Equals((BiblicalPersonKind) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(BiblicalPersonKind left, BiblicalPersonKind right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(BiblicalPersonKind left, BiblicalPersonKind right)
		{
			return !left.Equals(right);
		}

		public bool IsDefined()
		{
			return s_values.Contains(this);
		}

		public static global::System.Collections.Generic.IReadOnlyList<BiblicalPersonKind> GetValues()
		{
			return s_values;
		}

		public sealed class BiblicalPersonKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<BiblicalPersonKind>
		{
			protected override BiblicalPersonKind CreateCore(string value)
			{
				return new BiblicalPersonKind(value);
			}
		}

		/// <summary>
		/// man
		/// </summary>
		public static readonly BiblicalPersonKind Man = new BiblicalPersonKind("man");

		/// <summary>
		/// woman
		/// </summary>
		public static readonly BiblicalPersonKind Woman = new BiblicalPersonKind("woman");

		/// <summary>
		/// supernaturalBeing
		/// </summary>
		public static readonly BiblicalPersonKind SupernaturalBeing = new BiblicalPersonKind("supernaturalBeing");

		/// <summary>
		/// people
		/// </summary>
		public static readonly BiblicalPersonKind People = new BiblicalPersonKind("people");

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPersonKind> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPersonKind>(new[] { Man, Woman, SupernaturalBeing, People });
	}

	/// <summary>
	/// RELATION TYPES
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(BiblicalPersonRelativeRelation.BiblicalPersonRelativeRelationJsonConverter))]
	public struct BiblicalPersonRelativeRelation : IEquatable<BiblicalPersonRelativeRelation>
	{
		private readonly string m_value;

		public BiblicalPersonRelativeRelation(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(BiblicalPersonRelativeRelation other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is BiblicalPersonRelativeRelation && Equals((BiblicalPersonRelativeRelation) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(BiblicalPersonRelativeRelation left, BiblicalPersonRelativeRelation right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(BiblicalPersonRelativeRelation left, BiblicalPersonRelativeRelation right)
		{
			return !left.Equals(right);
		}

		public bool IsDefined()
		{
			return s_values.Contains(this);
		}

		public static global::System.Collections.Generic.IReadOnlyList<BiblicalPersonRelativeRelation> GetValues()
		{
			return s_values;
		}

		public sealed class BiblicalPersonRelativeRelationJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<BiblicalPersonRelativeRelation>
		{
			protected override BiblicalPersonRelativeRelation CreateCore(string value)
			{
				return new BiblicalPersonRelativeRelation(value);
			}
		}

		/// <summary>
		/// parent
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Parent = new BiblicalPersonRelativeRelation("parent");

		/// <summary>
		/// father
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Father = new BiblicalPersonRelativeRelation("father");

		/// <summary>
		/// mother
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Mother = new BiblicalPersonRelativeRelation("mother");

		/// <summary>
		/// fatherInLaw
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation FatherInLaw = new BiblicalPersonRelativeRelation("fatherInLaw");

		/// <summary>
		/// motherInLaw
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation MotherInLaw = new BiblicalPersonRelativeRelation("motherInLaw");

		/// <summary>
		/// husband
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Husband = new BiblicalPersonRelativeRelation("husband");

		/// <summary>
		/// husbandOfConcubine
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation HusbandOfConcubine = new BiblicalPersonRelativeRelation("husbandOfConcubine");

		/// <summary>
		/// wife
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Wife = new BiblicalPersonRelativeRelation("wife");

		/// <summary>
		/// concubine
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Concubine = new BiblicalPersonRelativeRelation("concubine");

		/// <summary>
		/// child
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Child = new BiblicalPersonRelativeRelation("child");

		/// <summary>
		/// son
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Son = new BiblicalPersonRelativeRelation("son");

		/// <summary>
		/// daughter
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Daughter = new BiblicalPersonRelativeRelation("daughter");

		/// <summary>
		/// sonInLaw
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation SonInLaw = new BiblicalPersonRelativeRelation("sonInLaw");

		/// <summary>
		/// daughterInLaw
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation DaughterInLaw = new BiblicalPersonRelativeRelation("daughterInLaw");

		/// <summary>
		/// grandson
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Grandson = new BiblicalPersonRelativeRelation("grandson");

		/// <summary>
		/// granddaughter
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Granddaughter = new BiblicalPersonRelativeRelation("granddaughter");

		/// <summary>
		/// grandfather
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Grandfather = new BiblicalPersonRelativeRelation("grandfather");

		/// <summary>
		/// grandmother
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Grandmother = new BiblicalPersonRelativeRelation("grandmother");

		/// <summary>
		/// sibling
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Sibling = new BiblicalPersonRelativeRelation("sibling");

		/// <summary>
		/// brother
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Brother = new BiblicalPersonRelativeRelation("brother");

		/// <summary>
		/// sister
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Sister = new BiblicalPersonRelativeRelation("sister");

		/// <summary>
		/// brotherInLaw
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation BrotherInLaw = new BiblicalPersonRelativeRelation("brotherInLaw");

		/// <summary>
		/// sisterInLaw
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation SisterInLaw = new BiblicalPersonRelativeRelation("sisterInLaw");

		/// <summary>
		/// uncle
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Uncle = new BiblicalPersonRelativeRelation("uncle");

		/// <summary>
		/// aunt
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Aunt = new BiblicalPersonRelativeRelation("aunt");

		/// <summary>
		/// nephew
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Nephew = new BiblicalPersonRelativeRelation("nephew");

		/// <summary>
		/// niece
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Niece = new BiblicalPersonRelativeRelation("niece");

		/// <summary>
		/// cousin
		/// </summary>
		public static readonly BiblicalPersonRelativeRelation Cousin = new BiblicalPersonRelativeRelation("cousin");

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPersonRelativeRelation> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPersonRelativeRelation>(new[] { Parent, Father, Mother, FatherInLaw, MotherInLaw, Husband, HusbandOfConcubine, Wife, Concubine, Child, Son, Daughter, SonInLaw, DaughterInLaw, Grandson, Granddaughter, Grandfather, Grandmother, Sibling, Brother, Sister, BrotherInLaw, SisterInLaw, Uncle, Aunt, Nephew, Niece, Cousin });
	}

	/// <summary>
	/// KINDS
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(BiblicalPlaceKind.BiblicalPlaceKindJsonConverter))]
	public struct BiblicalPlaceKind : IEquatable<BiblicalPlaceKind>
	{
		private readonly string m_value;

		public BiblicalPlaceKind(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(BiblicalPlaceKind other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is BiblicalPlaceKind && Equals((BiblicalPlaceKind) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(BiblicalPlaceKind left, BiblicalPlaceKind right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(BiblicalPlaceKind left, BiblicalPlaceKind right)
		{
			return !left.Equals(right);
		}

		public bool IsDefined()
		{
			return s_values.Contains(this);
		}

		public static global::System.Collections.Generic.IReadOnlyList<BiblicalPlaceKind> GetValues()
		{
			return s_values;
		}

		public sealed class BiblicalPlaceKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<BiblicalPlaceKind>
		{
			protected override BiblicalPlaceKind CreateCore(string value)
			{
				return new BiblicalPlaceKind(value);
			}
		}

		/// <summary>
		/// city
		/// </summary>
		public static readonly BiblicalPlaceKind City = new BiblicalPlaceKind("city");

		/// <summary>
		/// naturalPlace
		/// </summary>
		public static readonly BiblicalPlaceKind NaturalPlace = new BiblicalPlaceKind("naturalPlace");

		/// <summary>
		/// manMadePlace
		/// </summary>
		public static readonly BiblicalPlaceKind ManMadePlace = new BiblicalPlaceKind("manMadePlace");

		/// <summary>
		/// otherPlace
		/// </summary>
		public static readonly BiblicalPlaceKind OtherPlace = new BiblicalPlaceKind("otherPlace");

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPlaceKind> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalPlaceKind>(new[] { City, NaturalPlace, ManMadePlace, OtherPlace });
	}

	/// <summary>
	/// KINDS
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(BiblicalThingKind.BiblicalThingKindJsonConverter))]
	public struct BiblicalThingKind : IEquatable<BiblicalThingKind>
	{
		private readonly string m_value;

		public BiblicalThingKind(string value)
		{
			m_value = value;
		}

		public override string ToString()
		{
			return m_value ?? "";
		}

		public bool Equals(BiblicalThingKind other)
		{
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		public override bool Equals(object obj)
		{
			return obj is BiblicalThingKind && Equals((BiblicalThingKind) obj);
		}

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		public static bool operator ==(BiblicalThingKind left, BiblicalThingKind right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(BiblicalThingKind left, BiblicalThingKind right)
		{
			return !left.Equals(right);
		}

		public bool IsDefined()
		{
			return s_values.Contains(this);
		}

		public static global::System.Collections.Generic.IReadOnlyList<BiblicalThingKind> GetValues()
		{
			return s_values;
		}

		public sealed class BiblicalThingKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<BiblicalThingKind>
		{
			protected override BiblicalThingKind CreateCore(string value)
			{
				return new BiblicalThingKind(value);
			}
		}

		/// <summary>
		/// thing
		/// </summary>
		public static readonly BiblicalThingKind Thing = new BiblicalThingKind("thing");

		/// <summary>
		/// artifact
		/// </summary>
		public static readonly BiblicalThingKind Artifact = new BiblicalThingKind("artifact");

		/// <summary>
		/// measure
		/// </summary>
		public static readonly BiblicalThingKind Measure = new BiblicalThingKind("measure");

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalThingKind> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<BiblicalThingKind>(new[] { Thing, Artifact, Measure });
	}
}
