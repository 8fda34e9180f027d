/*
 * Writes a SQLite file holding the tables a reverse interlinear core reads, builds a
 * ReverseInterlinearResource around it by reflection, and checks how TranslationSectionUtility
 * groups a lemma's translations, groups a word's lemmas and computes the density of each book.
 * CreateFixture stores one verse, one translation word and its aligned lemmas for each occurrence.
 * CreateReverseInterlinear fills the core's private fields with connection pools over that file
 * and a resource info. WithReverseInterlinear joins the two steps and deletes the file afterwards.
 * BookRange is a fixed list of book references that serves as the passage range.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The translations of a lemma in a reverse interlinear, grouped by the translation section: the reverse interlinear
	/// joins the words of each occurrence (case aside), then the section merges the groups whose words stem alike and
	/// keeps the occurrences within the passage range; the lemma groups of a translation word leave out the stop lemmas;
	/// the density of each book. The reverse interlinear's core reads a plain SQLite fixture (no licence is unlocked: its
	/// volume is never opened).
	/// </summary>
	public class TranslationGroupingTests
	{
		/// <summary>
		/// Parses a reference string through the shared DataTypeManager.
		/// </summary>
		static DataTypeReference Ref(string reference)
		{
			return DataTypeManager.Instance.LoadReference(reference);
		}

		/// <summary>
		/// The core is made without running a constructor, so every field it reads is set here by
		/// hand. If a field name is not found, SetField throws MissingFieldException.
		/// </summary>
		static ReverseInterlinearResource CreateReverseInterlinear(string path)
		{
			Assembly assembly = typeof(ReverseInterlinearResource).Assembly;
			// The core type is looked up by its full name in the resource's assembly.
			object core = FormatterServices.GetUninitializedObject(assembly.GetType("Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResourceCore"));
			// Passing true lets Activator use a non-public parameterless constructor.
			object info = Activator.CreateInstance(assembly.GetType("Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResourceInfo"), true);
			info.GetType().GetProperty("TranslationLanguage").SetValue(info, new LanguageName("en"));
			// The data type comes from a verse reference, so it matches the references the fixture
			// stores.
			info.GetType().GetProperty("DataType").SetValue(info, Ref("bible.64.1.1").DataType);
			SetField(core, "m_info", info);
			// The lemma kind id 1 matches the 'Lemma' row that CreateFixture puts into
			// PropertyKind.
			SetField(core, "m_lemmaKindId", 1L);
			SetField(core, "m_countCacheLock", new object());
			// The count cache starts empty, with its own lock object.
			SetField(core, "m_wordCountCache", new System.Collections.Generic.Dictionary<DataTypeReference, int>());
			// Lists the two books, bible.63 and bible.64, that the density check expects to find.
			info.GetType().GetProperty("ReferenceSupersets").SetValue(info, new ReadOnlyCollection<DataTypeReference>(new[] { Ref("bible.63"), Ref("bible.64") }));
			foreach (string pool in new[] { "m_poolWordNumber", "m_poolTextAlign" })
			{
				// Both pools open connections to the same fixture file. With Block and MaxActive
				// 10, an eleventh request waits until a connection is returned.
				SetField(core, pool, new ObjectPool<IConnector>(new ConnectorPoolableObjectFactory(p => new PoolableConnector(new SQLiteConnection("Data Source=" + path), p)),
					new ObjectPoolConfig { WhenExhaustedAction = WhenExhaustedAction.Block, MaxActive = 10, MaxIdle = 1 }));
			}
			// The constructor that takes the core is non-public, so NonPublic is passed.
			return (ReverseInterlinearResource) Activator.CreateInstance(typeof(ReverseInterlinearResource), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { core }, null);
		}

		static void SetField(object target, string name, object value)
		{
			// Walks up the base types, because GetField with NonPublic does not return private
			// fields that a base class declares.
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
				if (field != null)
				{
					field.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		/// <summary>
		/// namesAndValues alternates a name and its value, so its length must be even. Each name
		/// gets an @ prefix.
		/// </summary>
		static void Execute(SQLiteConnection connection, string sql, params object[] namesAndValues)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = sql;
				for (int i = 0; i < namesAndValues.Length; i += 2)
				{
					var parameter = command.CreateParameter();
					parameter.ParameterName = "@" + namesAndValues[i];
					parameter.Value = namesAndValues[i + 1];
					command.Parameters.Add(parameter);
				}
				command.ExecuteNonQuery();
			}
		}

		static LemmaReference Lemma(string text)
		{
			return (LemmaReference) DataTypeManager.Instance.LoadReference("lemma.lbs.el." + text);
		}

		// Each occurrence: its verse, its translation word (all stem to "word") and the lemmas of the original words
		// aligned with it; an excused "the" follows the last one.
		static string CreateFixture(params string[][] occurrences)
		{
			string path = Path.Combine(Path.GetTempPath(), "021-ri-" + Guid.NewGuid().ToString("N") + ".db");
			using (var connection = new SQLiteConnection("Data Source=" + path))
			{
				connection.Open();
				// Every ordinary translation word points at stem row 1 ('word'). That is what lets
				// the section merge "Word", "word" and "words".
				Execute(connection, @"create table PropertyKind (Id integer primary key, Name text);
					create table WordProperty (Id integer primary key, PropertyKindId integer, Value blob);
					create table WordNumber (Id integer primary key, WordNumberKey blob);
					create table WordPropertyMapping (Id integer primary key, WordNumberId integer, WordPropertyId integer);
					create table OriginalWord (MappingEntityId integer, WordNumberKey blob);
					create table VerseReference (Id integer primary key, Reference blob, StartSortKey blob, PastEndSortKey blob);
					create table TranslationStem (Id integer primary key, StemKey text, Original text);
					create table TranslationWord (DocumentPosition integer, WordKey text, VerseReferenceEntityId integer, MappingEntityId integer, IsExcuse integer, IsPrimary integer, TranslationStemEntityId integer);
					insert into PropertyKind values (1, 'Lemma');
					insert into TranslationStem values (1, 'word', 'word');");
				// Maps each lemma's text to its WordProperty id. Ids are given in first-seen order
				// starting at 1, so a lemma that appears in several occurrences shares one row.
				var properties = new System.Collections.Generic.Dictionary<string, int>();
				int wordNumbers = 0;
				// n starts at 1 and serves as both the VerseReference id and the MappingEntityId
				// of occurrence n.
				for (int n = 1; n <= occurrences.Length; n++)
				{
					string[] occurrence = occurrences[n - 1];
					// The word sits at DocumentPosition n * 40 (40, 80, 120 and so on). It is not
					// excused, it is primary, and its stem is 1.
					Execute(connection, "insert into VerseReference values (@N, @Reference, @Start, @PastEnd); insert into TranslationWord values (@Position, @Word, @N, @N, 0, 1, 1);",
						"N", n, "Reference", Ref(occurrence[0]).SaveToBytes(), "Start", Ref(occurrence[0]).GetStartSortKey(), "PastEnd", Ref(occurrence[0]).GetPastEndSortKey(), "Position", n * 40, "Word", occurrence[1]);
					foreach (string lemma in occurrence.Skip(2))
					{
						int property;
						if (!properties.TryGetValue(lemma, out property))
						{
							properties.Add(lemma, property = properties.Count + 1);
							Execute(connection, "insert into WordProperty values (@Id, 1, @Lemma)", "Id", property, "Lemma", Lemma(lemma).SaveToBytes());
						}
						// The count runs across all occurrences, so every aligned original word
						// gets its own WordNumber, mapping and OriginalWord id. In the second
						// test, "ὁ" and "λόγος" of occurrence 1 get ids 1 and 2 (properties 1 and
						// 2), and "λόγος" of occurrence 2 gets id 3 but reuses property 2.
						wordNumbers++;
						Execute(connection, "insert into WordNumber values (@Id, @Key); insert into WordPropertyMapping values (@Id, @Id, @Property); insert into OriginalWord values (@N, @Key);",
							"Id", wordNumbers, "Key", CommonDataTypes.WordNumber.CreateReference("lbs/el/" + wordNumbers).SaveToBytes(), "Property", property, "N", n);
					}
				}
				// The excused "the" is placed just after the last occurrence, at position length *
				// 40 + 1, in that occurrence's verse, with a null stem.
				Execute(connection, "insert into TranslationWord values (@Position, 'the', @N, @N, 1, 1, null)", "Position", occurrences.Length * 40 + 1, "N", occurrences.Length);
			}
			return path;
		}

		/// <summary>
		/// The fixture file is deleted even when the check fails.
		/// </summary>
		static void WithReverseInterlinear(string[][] occurrences, Action<ReverseInterlinearResource> check)
		{
			string path = CreateFixture(occurrences);
			try
			{
				check(CreateReverseInterlinear(path));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void TranslationsThatStemAlikeAreOneGroup()
		{
			LemmaReference lemma = Lemma("λόγος");
			WithReverseInterlinear(new[]
			{
				new[] { "bible.64.1.1", "Word", "λόγος" },
				new[] { "bible.64.1.14", "word", "λόγος" },
				new[] { "bible.63.8.11", "word", "λόγος" },
				new[] { "bible.64.5.24", "words", "λόγος" },
			}, resource =>
			{
				// The resource alone gives two groups: "Word" and "word" join because case is
				// ignored, and "words" stays separate.
				Assert.Equal(2, resource.GetJoinedTranslationsForLemma(WorkState.None, lemma).Count);

				// Merging by stem leaves a single "word" group that holds all four references.
				var single = Assert.Single(TranslationSectionUtility.GetJoinedTranslationsForLemma(resource, lemma, null, WorkState.None));
				Assert.Equal(new[] { "word" }, single.StemmedWords.ToArray());
				Assert.Equal(4, single.References.Count);

				// Limiting the range to bible.64 drops the bible.63 occurrence, which leaves three
				// references.
				var inJohn = Assert.Single(TranslationSectionUtility.GetJoinedTranslationsForLemma(resource, lemma, new BookRange("bible.64"), WorkState.None));
				Assert.Equal(new[] { "bible.64.1.1", "bible.64.1.14", "bible.64.5.24" }, inJohn.References.Select(r => r.SaveToString()).OrderBy(x => x, StringComparer.Ordinal).ToArray());

				// A range that holds no occurrence gives an empty result.
				Assert.Empty(TranslationSectionUtility.GetJoinedTranslationsForLemma(resource, lemma, new BookRange("bible.66"), WorkState.None));

				// The density of each book the reverse interlinear covers: the hits in it over its translated words.
				var densities = TranslationSectionUtility.GetDensityData(resource, single.References, WorkState.None);
				// bible.63 has 1 hit over 1 translated word. bible.64 has 3 hits over 4 words,
				// where the fourth word is the excused "the" in the last occurrence's verse.
				Assert.Equal(new[] { "bible.63 1/1", "bible.64 3/4" }, densities.Select(d => d.Reference.SaveToString() + " " + d.Hits + "/" + d.Words).ToArray());
			});
		}

		[Fact]
		public void LemmaGroupsOfAWordLeaveOutTheStopLemmas()
		{
			WithReverseInterlinear(new[]
			{
				new[] { "bible.64.1.1", "Word", "ὁ", "λόγος" },
				new[] { "bible.64.1.14", "word", "λόγος" },
				new[] { "bible.63.8.11", "word", "ῥῆμα" },
				new[] { "bible.64.5.24", "words", "ὁ" },
				new[] { "bible.64.12.48", "word", "λόγος", "λόγος" },
			}, resource =>
			{
				// Occurrence 1 has "ὁ" next to "λόγος" and counts only toward "λόγος", while
				// occurrence 4, which has "ὁ" alone, forms an "ὁ" group of 1. Occurrence 5 has
				// "λόγος" twice and still adds one reference, which gives "λόγος" its total of 3.
				var groups = TranslationSectionUtility.GetJoinedLemmasForTranslation(resource, null, "word", new BookRange("bible.63", "bible.64"), WorkState.None);
				Assert.Equal(new[] { "λόγος 3", "ῥῆμα 1", "ὁ 1" }, groups.Select(g => string.Join("+", g.Lemmas.Select(l => l.Text)) + " " + g.References.Count).ToArray());

				var inJohn = TranslationSectionUtility.GetJoinedLemmasForTranslation(resource, null, "word", new BookRange("bible.64"), WorkState.None);
				// Limited to bible.64, the "ῥῆμα" group drops out, because its only occurrence is
				// in bible.63.
				Assert.Equal(new[] { "λόγος", "ὁ" }, inJohn.Select(g => string.Join("+", g.Lemmas.Select(l => l.Text))).ToArray());
			});
		}

		/// <summary>
		/// Title is the first book. Equals compares by reference identity, GetHashCode is constant,
		/// and ConvertTo returns the same instance.
		/// </summary>
		sealed class BookRange : ReferenceRange
		{
			public BookRange(params string[] books) { m_references = new ReadOnlyCollection<DataTypeReference>(books.Select(Ref).ToArray()); }
			public override bool IsUserDefined { get { return true; } }
			public override bool IsSeparator { get { return false; } }
			public override NamedBibleReferenceRange? Name { get { return null; } }
			public override ReadOnlyCollection<DataTypeReference> SavedReferences { get { return m_references; } }
			public override ReadOnlyCollection<DataTypeReference> References { get { return m_references; } }
			public override string Title { get { return m_references[0].SaveToString(); } }
			public override ReferenceRange ConvertTo(DataType dtConvertTo) { return this; }
			public override bool Equals(ReferenceRange other) { return ReferenceEquals(this, other); }
			public override int GetHashCode() { return 0; }
			readonly ReadOnlyCollection<DataTypeReference> m_references;
		}
	}
}
