#pragma warning disable 1591

namespace Torbevex.LibraryResourcesApi.v1
{
	/// <summary>The kind of a content unit: word, link, interlinear, or inline-object.</summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(ContentUnitKindJsonConverter))]
	public readonly struct ContentUnitKind : System.IEquatable<ContentUnitKind>
	{
		private readonly string m_value;

		public ContentUnitKind(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(ContentUnitKind other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is ContentUnitKind && Equals((ContentUnitKind) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(ContentUnitKind left, ContentUnitKind right) => left.Equals(right);
		public static bool operator !=(ContentUnitKind left, ContentUnitKind right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static System.Collections.Generic.IReadOnlyList<ContentUnitKind> GetValues() => s_values;

		public static readonly ContentUnitKind Word = new ContentUnitKind("word");
		public static readonly ContentUnitKind Link = new ContentUnitKind("link");
		public static readonly ContentUnitKind InlineObject = new ContentUnitKind("inlineObject");
		public static readonly ContentUnitKind Interlinear = new ContentUnitKind("interlinear");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<ContentUnitKind> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<ContentUnitKind>(new[] { Word, Link, InlineObject, Interlinear });

		public sealed class ContentUnitKindJsonConverter : Facility.Core.ServiceEnumJsonConverter<ContentUnitKind>
		{
			protected override ContentUnitKind CreateCore(string value) => new ContentUnitKind(value);
		}
	}
}
