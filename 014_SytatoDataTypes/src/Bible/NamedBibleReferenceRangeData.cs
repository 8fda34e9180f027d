/*
 * Declares the enums for named reference ranges, special chapter codes, special verse-addition
 * codes and chapter forms. It also defines a holder that pairs one named range with its references
 * and a hidden flag.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	[ObjectiveCVisible]
	public enum NamedBibleReferenceRange
	{
		ApocalypticLiterature,
		Apocrypha,
		Appendix,
		AramaicPortions,
		DeuterocanonicalBooks,
		EntireBible,
		Esther,
		FormerProphets,
		GeneralEpistles,
		Gospels,
		HebrewPortions,
		Histories,
		JohannineEpistles,
		JohannineLiterature,
		Kethuvim,
		LatterProphets,
		Law,
		LukeActs,
		MajorProphets,
		Megilloth,
		MinorProphets,
		Neviim,
		NewTestament,
		OldAndNewTestament,
		OldTestament,
		OldTestamentWithoutPsalmsProverbs,
		PastoralEpistles,
		PaulineEpistles,
		PetrineEpistles,
		PoeticBooks,
		PoeticWritings,
		PrayersPsalmsAndOdes,
		PropheticBooks,
		Pseudepigrapha,
		SynopticGospels,
		Tanakh,
		TheTwelve,
		Torah,
		WisdomAndPhilosophicLiterature,
	}

	/// <summary>
	/// The values are set explicitly and leave gaps, so a new member can take an unused number
	/// without renumbering the existing ones.
	/// </summary>
	public enum BibleReferenceSpecialChapter
	{
		None = 0,
		Prologue = 10,
		PrologueFrom248 = 11,
		Prologue1 = 15,
		Prologue2 = 20,
		Title = 30,
		InsertedChapter = 90,
		Subscript = 100,
		Subscript1 = 105,
		Subscript2 = 110,
	}

	/// <summary>
	/// BibleVerse.ToString casts the addition to this type when the verse is zero and prints the
	/// member name. Renaming a member therefore changes the displayed verse text.
	/// </summary>
	public enum BibleReferenceSpecialVerseAddition
	{
		None = 0,
		Prologue = 10,
		Prologue1 = 15,
		Prologue2 = 20,
		Title = 30,
		TitleA = 35,
		TitleB = 40,
		TitleC = 41,
		Title1 = 45,
		Title2 = 50,
		X = 60,
		Subscript = 100,
	}

	public enum BibleReferenceChapter
	{
		Special,
		Number,
		NumberLetter,
		Letter,
	}

	public class NamedBibleReferenceRangeData
	{
		/// <summary>
		/// The collection is stored as given, so References returns the same instance the caller
		/// passed in.
		/// </summary>
		public NamedBibleReferenceRangeData(NamedBibleReferenceRange name, ReadOnlyCollection<DataTypeReference> listReferences, bool bIsHidden)
		{
			m_name = name;
			m_listReferences = listReferences;
			m_bIsHidden = bIsHidden;
		}

		public NamedBibleReferenceRange Name
		{
			get { return m_name; }
		}

		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_listReferences; }
		}

		public Boolean IsHidden
		{
			get { return m_bIsHidden; }
		}

		private readonly NamedBibleReferenceRange m_name;
		private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;
		private readonly Boolean m_bIsHidden;
	}
}
