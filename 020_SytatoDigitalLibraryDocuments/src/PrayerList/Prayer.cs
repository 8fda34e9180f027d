namespace Sytato.DigitalLibrary.Documents.PrayerList
{
	using Sytato.Utility;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// One prayer of a <see cref="PrayerList"/>: its title, notes, answer and tags, when it was last
	/// prayed for and how often it repeats (<see cref="Frequency"/>), with the user it belongs to.
	/// </summary>
	[ObjectiveCVisible]
	public class Prayer : NotifyPropertyChangedBase
	{
		public static readonly string TitleProperty = "Title";
		public static readonly string NotesProperty = "Notes";
		public static readonly string AnswerProperty = "Answer";
		public static readonly string TagsProperty = "Tags";
		public static readonly string RepeatProperty = "Repeat";
		public static readonly string LastPrayedDateProperty = "LastPrayedDate";
		public static readonly string FrequencyProperty = "Frequency";

		/// <summary>
		/// A new prayer of this user (a new id, modified now).
		/// </summary>
		public Prayer(string userId, DateTimeOffset? modifiedDate)
			: this(Guid.NewGuid(), true, userId, modifiedDate ?? DateTimeOffset.Now)
		{
		}

		public Prayer(Guid prayerId, bool isOwnedByThisUser, string userId, DateTimeOffset modifiedDate)
		{
			PrayerId = prayerId;
			IsOwnedByThisUser = isOwnedByThisUser;
			UserId = userId;
			ModifiedDate = modifiedDate;
			m_tags = new List<string>();
			m_frequency = new PrayerFrequency();
			m_frequency.PropertyChanged += (s, e) => RaisePropertyChanged(FrequencyProperty);
		}

		public Guid PrayerId { get; }

		public bool IsOwnedByThisUser { get; }

		public string UserId { get; }

		public DateTimeOffset ModifiedDate { get; }

		public string Title
		{
			get { return m_strTitle; }
			set { SetPropertyField(TitleProperty, value, ref m_strTitle); }
		}

		public string Notes
		{
			get { return m_strNotes; }
			set { SetPropertyField(NotesProperty, value, ref m_strNotes); }
		}

		public string Answer
		{
			get { return m_strAnswer; }
			set { SetPropertyField(AnswerProperty, value, ref m_strAnswer); }
		}

		/// <summary>
		/// Never null: setting null clears the tags.
		/// </summary>
		public IList<string> Tags
		{
			get { return m_tags; }
			set { SetPropertyField(TagsProperty, (value ?? new List<string>()).ToList(), ref m_tags); }
		}

		public bool Repeat
		{
			get { return m_bRepeat; }
			set { SetPropertyField(RepeatProperty, value, ref m_bRepeat); }
		}

		public DateTime? LastPrayedDate
		{
			get { return m_lastPrayedDate; }
			set { SetPropertyField(LastPrayedDateProperty, value, ref m_lastPrayedDate); }
		}

		public PrayerFrequency Frequency
		{
			get { return m_frequency; }
		}

		/// <summary>
		/// Adds the tag unless the prayer has it already.
		/// </summary>
		public void AddTag(string tag)
		{
			if (!m_tags.Contains(tag))
				Tags = m_tags.Concat(new[] { tag }).ToList();
		}

		string m_strTitle;
		string m_strNotes;
		string m_strAnswer;
		IList<string> m_tags;
		bool m_bRepeat;
		DateTime? m_lastPrayedDate;
		readonly PrayerFrequency m_frequency;
	}
}
