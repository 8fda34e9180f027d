/*
 * Sorts Bible books into divisions, then sorts divisions into three scopes: Old Testament, New
 * Testament and extra-canonical. Callers go in two steps: GetBibleDivision turns a canonical book
 * number into a division, and GetScopeFromDivision turns that division into a scope. Both methods
 * are static switches with no shared state, so they can be called in any order. Each division that
 * GetBibleDivision can return has a case in GetScopeFromDivision, so passing one method's result
 * straight into the other never reaches that method's throwing default.
 */
namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// This is a utility class for the BibleDivision enumeration defined in the Documents Engine.
	/// </summary>
	public static class BibleDivisionUtility
	{
		/// <summary>
		/// Gets the Bible division for the specified Bible book number.
		/// </summary>
		/// <param name="canonicalBookNumber">The canonical Bible book number whose division you want.</param>
		/// <returns>
		/// The Bible division for the specified Bible book number.
		/// </returns>
		/// <seealso cref="GetScopeFromDivision"/>
		public static BibleDivision GetBibleDivision(Sytato.DataTypes.Bible.CanonicalBibleBookNumber canonicalBookNumber)
		{
			// Each case returns at once, so there is no fall-through and no break. The region
			// blocks only group the cases for reading and have no effect at run time. Moving a
			// book to another division means editing its single case line here.
			// GetScopeFromDivision then gives that book a new scope without any other change.
			switch (canonicalBookNumber)
			{
				#region Pentateuch
				// The five Pentateuch books map to a division that GetScopeFromDivision places in
				// OldTestament.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Genesis: return BibleDivision.Pentateuch;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Exodus: return BibleDivision.Pentateuch;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Leviticus: return BibleDivision.Pentateuch;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Numbers: return BibleDivision.Pentateuch;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Deuteronomy: return BibleDivision.Pentateuch;
				#endregion
				#region OT History
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Joshua: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Judges: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Ruth: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstSamuel: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondSamuel: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstKings: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondKings: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstChronicles: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondChronicles: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Ezra: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Nehemiah: return BibleDivision.OtHistory;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Esther: return BibleDivision.OtHistory;
				#endregion
				#region Poetry
				// Lamentations sits with the Poetry books, so Lamentations maps to Poetry and then
				// to OldTestament.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Job: return BibleDivision.Poetry;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Psalms: return BibleDivision.Poetry;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Proverbs: return BibleDivision.Poetry;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Ecclesiastes: return BibleDivision.Poetry;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SongofSolomon: return BibleDivision.Poetry;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Lamentations: return BibleDivision.Poetry;
				#endregion
				#region MajorProphets
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Isaiah: return BibleDivision.MajorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Jeremiah: return BibleDivision.MajorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Ezekiel: return BibleDivision.MajorProphets;
				// Only Daniel itself is a major prophet here. ThirdPartOfDaniel,
				// FourthPartOfDaniel and FifthPartOfDaniel fall under Deuterocanon below, so they
				// resolve to ExtraCanonical instead of OldTestament.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Daniel: return BibleDivision.MajorProphets;
				#endregion
				#region MinorProphets
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Hosea: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Joel: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Amos: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Obadiah: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Jonah: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Micah: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Nahum: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Habakkuk: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Zephaniah: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Haggai: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Zechariah: return BibleDivision.MinorProphets;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Malachi: return BibleDivision.MinorProphets;
				#endregion
				#region Deuterocanon
				// Books in this group map to Deuterocanon and so to ExtraCanonical. For example,
				// FifthPartOfEsther maps to Deuterocanon and then ExtraCanonical, while Esther
				// maps to OtHistory and then OldTestament.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstMaccabees: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondMaccabees: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Tobit: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Judith: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Wisdom: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Sirach: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.ThirdPartOfDaniel: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Baruch: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FourthPartOfDaniel: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FifthPartOfDaniel: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.JeremiahLetter: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.ThirdMaccabees: return BibleDivision.Deuterocanon;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FifthPartOfEsther: return BibleDivision.Deuterocanon;
				#endregion Deuterocanon
				#region Non-Deuterocanonical Apocrypha
				// This group maps to Apocrypha, which shares the ExtraCanonical scope with
				// Deuterocanon. Psalm151 ends up ExtraCanonical even though Psalms maps to Poetry
				// and OldTestament. Laodiceans is listed here rather than with the Pauline
				// Epistles.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstEsdras: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondEsdras: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Asch: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FourthMaccabees: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.OdeofSolomon: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstEsdrasDeut: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.PrayerofManasses: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Psalm151: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.PsalmOfSolomon: return BibleDivision.Apocrypha;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Laodiceans: return BibleDivision.Apocrypha;
				#endregion Non-Deuterocanonical Apocrypha
				#region Gospels
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Matthew: return BibleDivision.Gospels;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Mark: return BibleDivision.Gospels;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Luke: return BibleDivision.Gospels;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.John: return BibleDivision.Gospels;
				#endregion
				#region NT History
				// Acts is the only book that maps to NtHistory.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Acts: return BibleDivision.NtHistory;
				#endregion
				#region Pauline Epistles
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Romans: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstCorinthians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondCorinthians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Galatians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Ephesians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Philippians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Colossians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstThessalonians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondThessalonians: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstTimothy: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondTimothy: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Titus: return BibleDivision.PaulineEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Philemon: return BibleDivision.PaulineEpistles;
				#endregion
				#region General Epistles
				// Hebrews is grouped with the General Epistles, not the Pauline ones, but both of
				// those divisions map to NewTestament.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Hebrews: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.James: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstPeter: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondPeter: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.FirstJohn: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.SecondJohn: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.ThirdJohn: return BibleDivision.GeneralEpistles;
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Jude: return BibleDivision.GeneralEpistles;
				#endregion
				#region Apocalypse
				// Apocalypse is both the name of the book and the name of its division, and it
				// maps to NewTestament.
				case Sytato.DataTypes.Bible.CanonicalBibleBookNumber.Apocalypse: return BibleDivision.Apocalypse;
				#endregion
				#region Appendix
				// This default catches any book number not listed above, including an integer cast
				// to the enum that has no named member. All of these become Appendix, which
				// GetScopeFromDivision maps to ExtraCanonical. So this method never throws, and an
				// unknown book is classed as extra-canonical rather than rejected.
				default:
					return BibleDivision.Appendix;
					#endregion
			}
		}

		#region GetScopeFromDivision

		/// <summary>
		/// Gets the biblical scope for the specified Bible division.
		/// </summary>
		/// <param name="division">Bible division.</param>
		/// <returns>Biblical scope for the given Bible division.</returns>
		/// <seealso cref="GetBibleDivision"/>
		public static BiblicalScope GetScopeFromDivision(BibleDivision division)
		{
			// The stacked case labels let several divisions share one return. Like
			// GetBibleDivision, this method keeps no state.
			switch (division)
			{
				// These five divisions are the only ones that give OldTestament. For example,
				// Daniel maps to MajorProphets here and so to OldTestament.
				case BibleDivision.Pentateuch:
				case BibleDivision.OtHistory:
				case BibleDivision.Poetry:
				case BibleDivision.MajorProphets:
				case BibleDivision.MinorProphets:
					return BiblicalScope.OldTestament;

				// These five divisions are the only ones that give NewTestament. For example, Acts
				// maps to NtHistory and so to NewTestament.
				case BibleDivision.Gospels:
				case BibleDivision.NtHistory:
				case BibleDivision.PaulineEpistles:
				case BibleDivision.GeneralEpistles:
				case BibleDivision.Apocalypse:
					return BiblicalScope.NewTestament;

				// Appendix is listed here so that the fallback result of GetBibleDivision still
				// gets a scope instead of reaching the throw.
				case BibleDivision.Apocrypha:
				case BibleDivision.Deuterocanon:
				case BibleDivision.Appendix:
					return BiblicalScope.ExtraCanonical;

				// This is reached only by a division value without a case above, such as an
				// integer cast to BibleDivision. The exception names "division" as the parameter
				// at fault. If a new division is added to the switch in GetBibleDivision, it needs
				// a case here too, or calling the two methods in sequence will throw.
				default:
					throw new System.ArgumentException("Unsupported Bible Division", "division");
			}
		}

		#endregion
	}
}
