namespace Torbevex.SermonsApi.v1
{
	/// <summary>
	/// Field name supporting client side autocomplete filtering.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(SermonFieldAutoCompleteKindJsonConverter))]
	public struct SermonFieldAutoCompleteKind : System.IEquatable<SermonFieldAutoCompleteKind>
	{
		/// <summary>
		/// Creates a <c>SermonFieldAutoCompleteKind</c> value from the specified string.
		/// </summary>
		public SermonFieldAutoCompleteKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the underlying string value.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Tests for value equality.
		/// </summary>
		public bool Equals(SermonFieldAutoCompleteKind other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Overrides <c>Object.Equals</c>.
		/// </summary>
		public override bool Equals(object obj) => obj is SermonFieldAutoCompleteKind && Equals((SermonFieldAutoCompleteKind) obj);

		/// <summary>
		/// Overrides <c>Object.GetHashCode</c>.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Tests two values for equality.
		/// </summary>
		public static bool operator ==(SermonFieldAutoCompleteKind left, SermonFieldAutoCompleteKind right) => left.Equals(right);

		/// <summary>
		/// Tests two values for inequality.
		/// </summary>
		public static bool operator !=(SermonFieldAutoCompleteKind left, SermonFieldAutoCompleteKind right) => !left.Equals(right);

		/// <summary>
		/// Tests this value for equality against the known values.
		/// </summary>
		/// <remarks>Comparison is case-insensitive.</remarks>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns a read-only list of the known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<SermonFieldAutoCompleteKind> GetValues() => s_values;

		/// <summary>
		/// Gets the 'Series' value.
		/// </summary>
		public static readonly SermonFieldAutoCompleteKind Series = new SermonFieldAutoCompleteKind("Series");

		/// <summary>
		/// Gets the 'Service' value.
		/// </summary>
		public static readonly SermonFieldAutoCompleteKind Service = new SermonFieldAutoCompleteKind("Service");

		/// <summary>
		/// Gets the 'Venue' value.
		/// </summary>
		public static readonly SermonFieldAutoCompleteKind Venue = new SermonFieldAutoCompleteKind("Venue");

		/// <summary>
		/// Gets the 'Speaker' value.
		/// </summary>
		public static readonly SermonFieldAutoCompleteKind Speaker = new SermonFieldAutoCompleteKind("Speaker");

		/// <summary>
		/// Gets the 'LiturgicalSeason' value.
		/// </summary>
		public static readonly SermonFieldAutoCompleteKind LiturgicalSeason = new SermonFieldAutoCompleteKind("LiturgicalSeason");

		public sealed class SermonFieldAutoCompleteKindJsonConverter : Facility.Core.ServiceEnumJsonConverter<SermonFieldAutoCompleteKind>
		{
			protected override SermonFieldAutoCompleteKind CreateCore(string value) => new SermonFieldAutoCompleteKind(value);
		}

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<SermonFieldAutoCompleteKind> s_values =
			new System.Collections.ObjectModel.ReadOnlyCollection<SermonFieldAutoCompleteKind>(new[] { Series, Service, Venue, Speaker, LiturgicalSeason });

		private readonly string m_value;
	}

	/// <summary>
	/// SermonPresenter theme kind.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(SermonPresenterThemeKindJsonConverter))]
	public struct SermonPresenterThemeKind : System.IEquatable<SermonPresenterThemeKind>
	{
		/// <summary>
		/// Creates a <c>SermonPresenterThemeKind</c> value from the specified string.
		/// </summary>
		public SermonPresenterThemeKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the underlying string value.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Tests for value equality.
		/// </summary>
		public bool Equals(SermonPresenterThemeKind other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Overrides <c>Object.Equals</c>.
		/// </summary>
		public override bool Equals(object obj) => obj is SermonPresenterThemeKind && Equals((SermonPresenterThemeKind) obj);

		/// <summary>
		/// Overrides <c>Object.GetHashCode</c>.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Tests two values for equality.
		/// </summary>
		public static bool operator ==(SermonPresenterThemeKind left, SermonPresenterThemeKind right) => left.Equals(right);

		/// <summary>
		/// Tests two values for inequality.
		/// </summary>
		public static bool operator !=(SermonPresenterThemeKind left, SermonPresenterThemeKind right) => !left.Equals(right);

		/// <summary>
		/// Tests this value for equality against the known values.
		/// </summary>
		/// <remarks>Comparison is case-insensitive.</remarks>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns a read-only list of the known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<SermonPresenterThemeKind> GetValues() => s_values;

		/// <summary>
		/// Gets the 'Light' value.
		/// </summary>
		public static readonly SermonPresenterThemeKind Light = new SermonPresenterThemeKind("light");

		/// <summary>
		/// Gets the 'Dark' value.
		/// </summary>
		public static readonly SermonPresenterThemeKind Dark = new SermonPresenterThemeKind("dark");

		public sealed class SermonPresenterThemeKindJsonConverter : Facility.Core.ServiceEnumJsonConverter<SermonPresenterThemeKind>
		{
			protected override SermonPresenterThemeKind CreateCore(string value) => new SermonPresenterThemeKind(value);
		}

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<SermonPresenterThemeKind> s_values =
			new System.Collections.ObjectModel.ReadOnlyCollection<SermonPresenterThemeKind>(new[] { Light, Dark });

		private readonly string m_value;
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(SermonSchedulerFieldJsonConverter))]
	public struct SermonSchedulerField : System.IEquatable<SermonSchedulerField>
	{
		/// <summary>
		/// Creates a <c>SermonSchedulerField</c> value from the specified string.
		/// </summary>
		public SermonSchedulerField(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the underlying string value.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Tests for value equality.
		/// </summary>
		public bool Equals(SermonSchedulerField other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Overrides <c>Object.Equals</c>.
		/// </summary>
		public override bool Equals(object obj) => obj is SermonSchedulerField && Equals((SermonSchedulerField) obj);

		/// <summary>
		/// Overrides <c>Object.GetHashCode</c>.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Tests two values for equality.
		/// </summary>
		public static bool operator ==(SermonSchedulerField left, SermonSchedulerField right) => left.Equals(right);

		/// <summary>
		/// Tests two values for inequality.
		/// </summary>
		public static bool operator !=(SermonSchedulerField left, SermonSchedulerField right) => !left.Equals(right);

		/// <summary>
		/// Tests this value for equality against the known values.
		/// </summary>
		/// <remarks>Comparison is case-insensitive.</remarks>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns a read-only list of the known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<SermonSchedulerField> GetValues() => s_values;

		/// <summary>
		/// Gets the 'occasions' value.
		/// </summary>
		public static readonly SermonSchedulerField Occasions = new SermonSchedulerField("occasions");

		/// <summary>
		/// Gets the 'title' value.
		/// </summary>
		public static readonly SermonSchedulerField Title = new SermonSchedulerField("title");

		/// <summary>
		/// Gets the 'author' value.
		/// </summary>
		public static readonly SermonSchedulerField Author = new SermonSchedulerField("author");

		/// <summary>
		/// Gets the 'series' value.
		/// </summary>
		public static readonly SermonSchedulerField Series = new SermonSchedulerField("series");

		/// <summary>
		/// Gets the 'referenceTags' value.
		/// </summary>
		public static readonly SermonSchedulerField ReferenceTags = new SermonSchedulerField("referenceTags");

		/// <summary>
		/// Gets the 'topicTags' value.
		/// </summary>
		public static readonly SermonSchedulerField TopicTags = new SermonSchedulerField("topicTags");

		/// <summary>
		/// Gets the 'documentSharingTags' value.
		/// </summary>
		public static readonly SermonSchedulerField DocumentSharingTags = new SermonSchedulerField("documentSharingTags");

		/// <summary>
		/// Gets the 'audiences' value.
		/// </summary>
		public static readonly SermonSchedulerField Audiences = new SermonSchedulerField("audiences");

		/// <summary>
		/// Gets the 'notes' value.
		/// </summary>
		public static readonly SermonSchedulerField Notes = new SermonSchedulerField("notes");

		/// <summary>
		/// Gets the 'description' value.
		/// </summary>
		public static readonly SermonSchedulerField Description = new SermonSchedulerField("description");

		/// <summary>
		/// Gets the 'lectionaryInfo' value.
		/// </summary>
		public static readonly SermonSchedulerField LectionaryInfo = new SermonSchedulerField("lectionaryInfo");

		/// <summary>
		/// Gets the 'autoPublish' value.
		/// </summary>
		public static readonly SermonSchedulerField AutoPublish = new SermonSchedulerField("autoPublish");

		public sealed class SermonSchedulerFieldJsonConverter : Facility.Core.ServiceEnumJsonConverter<SermonSchedulerField>
		{
			protected override SermonSchedulerField CreateCore(string value) => new SermonSchedulerField(value);
		}

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<SermonSchedulerField> s_values =
			new System.Collections.ObjectModel.ReadOnlyCollection<SermonSchedulerField>(new[] { Occasions, Title, Author, Series, ReferenceTags, TopicTags, DocumentSharingTags, Audiences, Notes, Description, LectionaryInfo, AutoPublish });

		private readonly string m_value;
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverterAttribute(typeof(SermonSchedulerUserPreferenceKeysJsonConverter))]
	public struct SermonSchedulerUserPreferenceKeys : System.IEquatable<SermonSchedulerUserPreferenceKeys>
	{
		/// <summary>
		/// Creates a <c>SermonSchedulerUserPreferenceKeys</c> value from the specified string.
		/// </summary>
		public SermonSchedulerUserPreferenceKeys(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the underlying string value.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Tests for value equality.
		/// </summary>
		public bool Equals(SermonSchedulerUserPreferenceKeys other) => System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Overrides <c>Object.Equals</c>.
		/// </summary>
		public override bool Equals(object obj) => obj is SermonSchedulerUserPreferenceKeys && Equals((SermonSchedulerUserPreferenceKeys) obj);

		/// <summary>
		/// Overrides <c>Object.GetHashCode</c>.
		/// </summary>
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Tests two values for equality.
		/// </summary>
		public static bool operator ==(SermonSchedulerUserPreferenceKeys left, SermonSchedulerUserPreferenceKeys right) => left.Equals(right);

		/// <summary>
		/// Tests two values for inequality.
		/// </summary>
		public static bool operator !=(SermonSchedulerUserPreferenceKeys left, SermonSchedulerUserPreferenceKeys right) => !left.Equals(right);

		/// <summary>
		/// Tests this value for equality against the known values.
		/// </summary>
		/// <remarks>Comparison is case-insensitive.</remarks>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns a read-only list of the known values.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<SermonSchedulerUserPreferenceKeys> GetValues() => s_values;

		/// <summary>
		/// Gets the 'weekGridColumnState' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys WeekGridColumnState = new SermonSchedulerUserPreferenceKeys("weekGridColumnState");

		/// <summary>
		/// Gets the 'weekGridSortModel' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys WeekGridSortModel = new SermonSchedulerUserPreferenceKeys("weekGridSortModel");

		/// <summary>
		/// Gets the 'weekGridVisibleCalendars' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys WeekGridVisibleCalendars = new SermonSchedulerUserPreferenceKeys("weekGridVisibleCalendars");

		/// <summary>
		/// Gets the 'weekGridOptOutCalendars' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys WeekGridOptOutCalendars = new SermonSchedulerUserPreferenceKeys("weekGridOptOutCalendars");

		/// <summary>
		/// Gets the 'radialVisibleCalendars' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys RadialVisibleCalendars = new SermonSchedulerUserPreferenceKeys("radialVisibleCalendars");

		/// <summary>
		/// Gets the 'radialOptOutCalendars' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys RadialOptOutCalendars = new SermonSchedulerUserPreferenceKeys("radialOptOutCalendars");

		/// <summary>
		/// Gets the 'leftSidebarToggleState' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys LeftSidebarToggleState = new SermonSchedulerUserPreferenceKeys("leftSidebarToggleState");

		/// <summary>
		/// Gets the 'informationSidebarToggleState' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys InformationSidebarToggleState = new SermonSchedulerUserPreferenceKeys("informationSidebarToggleState");

		/// <summary>
		/// Gets the 'selectedDataView' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys SelectedDataView = new SermonSchedulerUserPreferenceKeys("selectedDataView");

		/// <summary>
		/// Gets the 'selectedTimeView' value.
		/// </summary>
		public static readonly SermonSchedulerUserPreferenceKeys SelectedTimeView = new SermonSchedulerUserPreferenceKeys("selectedTimeView");

		public sealed class SermonSchedulerUserPreferenceKeysJsonConverter : Facility.Core.ServiceEnumJsonConverter<SermonSchedulerUserPreferenceKeys>
		{
			protected override SermonSchedulerUserPreferenceKeys CreateCore(string value) => new SermonSchedulerUserPreferenceKeys(value);
		}

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<SermonSchedulerUserPreferenceKeys> s_values =
			new System.Collections.ObjectModel.ReadOnlyCollection<SermonSchedulerUserPreferenceKeys>(new[] { WeekGridColumnState, WeekGridSortModel, WeekGridVisibleCalendars, WeekGridOptOutCalendars, RadialVisibleCalendars, RadialOptOutCalendars, LeftSidebarToggleState, InformationSidebarToggleState, SelectedDataView, SelectedTimeView });

		private readonly string m_value;
	}
}
