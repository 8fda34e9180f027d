namespace Sytato.DigitalLibrary.Resources.UniversalTimeline {
	/// <summary>
	/// An event type or event tag of the Universal Timeline (a row of its Kinds table with the title
	/// and description in the preferred language).
	/// </summary>
	public sealed class UniversalTimelineEventKind {
		internal UniversalTimelineEventKind(string name, string title, string description, bool isType) {
			m_name = name;
			m_title = title;
			m_description = description;
			m_isType = isType;
		}

		/// <summary>
		/// The name of the kind, as stored.
		/// </summary>
		public string Name {
			get { return m_name; }
		}

		/// <summary>
		/// The title in the preferred language.
		/// </summary>
		public string Title {
			get { return m_title; }
		}

		/// <summary>
		/// The description in the preferred language.
		/// </summary>
		public string Description {
			get { return m_description; }
		}

		/// <summary>
		/// True for an event type, false for an event tag.
		/// </summary>
		public bool IsType {
			get { return m_isType; }
		}

		private readonly string m_name;
		private readonly string m_title;
		private readonly string m_description;
		private readonly bool m_isType;
	}
}
