// The string enums of the guided learning API (Torbevex.GuidedLearningApi.v1), in 077's generated style: each value is
// the string the service sends, compared without regard to case; values the client doesn't know are kept as sent.
#pragma warning disable 1591

namespace Torbevex.GuidedLearningApi.v1
{
	using System;

	/// <summary>
	/// The kind of a template.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(GuidedLearningTemplateKind.GuidedLearningTemplateKindJsonConverter))]
	public struct GuidedLearningTemplateKind : IEquatable<GuidedLearningTemplateKind>
	{
		private readonly string m_value;

		public GuidedLearningTemplateKind(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";

		public bool Equals(GuidedLearningTemplateKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		public override bool Equals(object obj) => obj is GuidedLearningTemplateKind && Equals((GuidedLearningTemplateKind) obj);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		public static bool operator ==(GuidedLearningTemplateKind left, GuidedLearningTemplateKind right) => left.Equals(right);

		public static bool operator !=(GuidedLearningTemplateKind left, GuidedLearningTemplateKind right) => !left.Equals(right);

		public sealed class GuidedLearningTemplateKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<GuidedLearningTemplateKind>
		{
			protected override GuidedLearningTemplateKind CreateCore(string value) => new GuidedLearningTemplateKind(value);
		}
	}

	/// <summary>
	/// The level of a template.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(GuidedLearningTemplateLevel.GuidedLearningTemplateLevelJsonConverter))]
	public struct GuidedLearningTemplateLevel : IEquatable<GuidedLearningTemplateLevel>
	{
		private readonly string m_value;

		public GuidedLearningTemplateLevel(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";

		public bool Equals(GuidedLearningTemplateLevel other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		public override bool Equals(object obj) => obj is GuidedLearningTemplateLevel && Equals((GuidedLearningTemplateLevel) obj);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		public static bool operator ==(GuidedLearningTemplateLevel left, GuidedLearningTemplateLevel right) => left.Equals(right);

		public static bool operator !=(GuidedLearningTemplateLevel left, GuidedLearningTemplateLevel right) => !left.Equals(right);

		public sealed class GuidedLearningTemplateLevelJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<GuidedLearningTemplateLevel>
		{
			protected override GuidedLearningTemplateLevel CreateCore(string value) => new GuidedLearningTemplateLevel(value);
		}
	}

	/// <summary>
	/// The kind of a template entry: a heading with child entries, or a screen.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(GuidedLearningTemplateEntryKind.GuidedLearningTemplateEntryKindJsonConverter))]
	public struct GuidedLearningTemplateEntryKind : IEquatable<GuidedLearningTemplateEntryKind>
	{
		private readonly string m_value;

		public GuidedLearningTemplateEntryKind(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";

		public bool Equals(GuidedLearningTemplateEntryKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		public override bool Equals(object obj) => obj is GuidedLearningTemplateEntryKind && Equals((GuidedLearningTemplateEntryKind) obj);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		public static bool operator ==(GuidedLearningTemplateEntryKind left, GuidedLearningTemplateEntryKind right) => left.Equals(right);

		public static bool operator !=(GuidedLearningTemplateEntryKind left, GuidedLearningTemplateEntryKind right) => !left.Equals(right);

		public sealed class GuidedLearningTemplateEntryKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<GuidedLearningTemplateEntryKind>
		{
			protected override GuidedLearningTemplateEntryKind CreateCore(string value) => new GuidedLearningTemplateEntryKind(value);
		}
	}

	/// <summary>
	/// The kind of a screen: what it shows.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(GuidedLearningTemplateScreenKind.GuidedLearningTemplateScreenKindJsonConverter))]
	public struct GuidedLearningTemplateScreenKind : IEquatable<GuidedLearningTemplateScreenKind>
	{
		private readonly string m_value;

		public GuidedLearningTemplateScreenKind(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";

		public bool Equals(GuidedLearningTemplateScreenKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		public override bool Equals(object obj) => obj is GuidedLearningTemplateScreenKind && Equals((GuidedLearningTemplateScreenKind) obj);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		public static bool operator ==(GuidedLearningTemplateScreenKind left, GuidedLearningTemplateScreenKind right) => left.Equals(right);

		public static bool operator !=(GuidedLearningTemplateScreenKind left, GuidedLearningTemplateScreenKind right) => !left.Equals(right);

		public sealed class GuidedLearningTemplateScreenKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<GuidedLearningTemplateScreenKind>
		{
			protected override GuidedLearningTemplateScreenKind CreateCore(string value) => new GuidedLearningTemplateScreenKind(value);
		}

		public static readonly GuidedLearningTemplateScreenKind Reference = new GuidedLearningTemplateScreenKind("reference");
	}

	/// <summary>
	/// The kind of a template requirement: what must be available to use the template.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(GuidedLearningTemplateRequirementKind.GuidedLearningTemplateRequirementKindJsonConverter))]
	public struct GuidedLearningTemplateRequirementKind : IEquatable<GuidedLearningTemplateRequirementKind>
	{
		private readonly string m_value;

		public GuidedLearningTemplateRequirementKind(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";

		public bool Equals(GuidedLearningTemplateRequirementKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		public override bool Equals(object obj) => obj is GuidedLearningTemplateRequirementKind && Equals((GuidedLearningTemplateRequirementKind) obj);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		public static bool operator ==(GuidedLearningTemplateRequirementKind left, GuidedLearningTemplateRequirementKind right) => left.Equals(right);

		public static bool operator !=(GuidedLearningTemplateRequirementKind left, GuidedLearningTemplateRequirementKind right) => !left.Equals(right);

		public sealed class GuidedLearningTemplateRequirementKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<GuidedLearningTemplateRequirementKind>
		{
			protected override GuidedLearningTemplateRequirementKind CreateCore(string value) => new GuidedLearningTemplateRequirementKind(value);
		}

		public static readonly GuidedLearningTemplateRequirementKind Command = new GuidedLearningTemplateRequirementKind("command");

		public static readonly GuidedLearningTemplateRequirementKind Internet = new GuidedLearningTemplateRequirementKind("internet");

		public static readonly GuidedLearningTemplateRequirementKind Reference = new GuidedLearningTemplateRequirementKind("reference");

		public static readonly GuidedLearningTemplateRequirementKind Resource = new GuidedLearningTemplateRequirementKind("resource");
	}

	/// <summary>
	/// How the sessions of a template recur by default.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(GuidedLearningTemplateSessionRecurrenceKind.GuidedLearningTemplateSessionRecurrenceKindJsonConverter))]
	public struct GuidedLearningTemplateSessionRecurrenceKind : IEquatable<GuidedLearningTemplateSessionRecurrenceKind>
	{
		private readonly string m_value;

		public GuidedLearningTemplateSessionRecurrenceKind(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";

		public bool Equals(GuidedLearningTemplateSessionRecurrenceKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		public override bool Equals(object obj) => obj is GuidedLearningTemplateSessionRecurrenceKind && Equals((GuidedLearningTemplateSessionRecurrenceKind) obj);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		public static bool operator ==(GuidedLearningTemplateSessionRecurrenceKind left, GuidedLearningTemplateSessionRecurrenceKind right) => left.Equals(right);

		public static bool operator !=(GuidedLearningTemplateSessionRecurrenceKind left, GuidedLearningTemplateSessionRecurrenceKind right) => !left.Equals(right);

		public sealed class GuidedLearningTemplateSessionRecurrenceKindJsonConverter : global::Facility.Core.ServiceEnumJsonConverter<GuidedLearningTemplateSessionRecurrenceKind>
		{
			protected override GuidedLearningTemplateSessionRecurrenceKind CreateCore(string value) => new GuidedLearningTemplateSessionRecurrenceKind(value);
		}
	}
}
