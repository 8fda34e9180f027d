using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
#pragma warning disable 1573 // Parameter has no matching param tag in the XML comment
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>
	/// The reference entity kind.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(ReferenceEntityKindJsonConverter))]
	public struct ReferenceEntityKind : IEquatable<ReferenceEntityKind>
	{
		private readonly string m_value;
		public ReferenceEntityKind(string value) { m_value = value; }
		public override string ToString() { return m_value ?? ""; }
		public bool Equals(ReferenceEntityKind other) { return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString()); }
		public override bool Equals(object obj) { return obj is ReferenceEntityKind && Equals((ReferenceEntityKind) obj); }
		public override int GetHashCode() { return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString()); }
		public static bool operator ==(ReferenceEntityKind left, ReferenceEntityKind right) { return left.Equals(right); }
		public static bool operator !=(ReferenceEntityKind left, ReferenceEntityKind right) { return !left.Equals(right); }
		public bool IsDefined() { return s_values.Contains(this); }
		public sealed class ReferenceEntityKindJsonConverter : ServiceEnumJsonConverter<ReferenceEntityKind>
		{
			protected override ReferenceEntityKind CreateCore(string value) { return new ReferenceEntityKind(value); }
		}
		public static IReadOnlyList<ReferenceEntityKind> GetValues() { return s_values; }
		public static readonly ReferenceEntityKind BiblicalPerson = new ReferenceEntityKind("biblicalPerson");
		public static readonly ReferenceEntityKind BiblicalPlace = new ReferenceEntityKind("biblicalPlace");
		public static readonly ReferenceEntityKind BiblicalThing = new ReferenceEntityKind("biblicalThing");
		public static readonly ReferenceEntityKind BiblicalEvent = new ReferenceEntityKind("biblicalEvent");
		public static readonly ReferenceEntityKind Concept = new ReferenceEntityKind("concept");
		public static readonly ReferenceEntityKind TimelineEvent = new ReferenceEntityKind("timelineEvent");
		public static readonly ReferenceEntityKind PreachingTheme = new ReferenceEntityKind("preachingTheme");
		public static readonly ReferenceEntityKind Biography = new ReferenceEntityKind("biography");
		public static readonly ReferenceEntityKind CulturalConcept = new ReferenceEntityKind("culturalConcept");
		public static readonly ReferenceEntityKind WordSense = new ReferenceEntityKind("wordSense");
		private static readonly ReadOnlyCollection<ReferenceEntityKind> s_values = new ReadOnlyCollection<ReferenceEntityKind>(new[] { BiblicalPerson, BiblicalPlace, BiblicalThing, BiblicalEvent, Concept, TimelineEvent, PreachingTheme, Biography, CulturalConcept, WordSense });
#pragma warning restore 1573, 1591
	}
}
