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
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The translations of a lemma in a reverse interlinear, grouped by the translation section: the reverse interlinear
	/// joins the words of each occurrence (case aside), then the section merges the groups whose words stem alike and
	/// keeps the occurrences within the passage range. The reverse interlinear's core reads a plain SQLite fixture (no
	/// licence is unlocked: its volume is never opened).
	/// </summary>
	public class TranslationGroupingTests
	{
		static DataTypeReference Ref(string reference)
		{
			return DataTypeManager.Instance.LoadReference(reference);
		}

		static ReverseInterlinearResource CreateReverseInterlinear(string path)
		{
			Assembly assembly = typeof(ReverseInterlinearResource).Assembly;
			object core = FormatterServices.GetUninitializedObject(assembly.GetType("Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResourceCore"));
			object info = Activator.CreateInstance(assembly.GetType("Sytato.DigitalLibrary.Resources.ReverseInterlinear.ReverseInterlinearResourceInfo"), true);
			info.GetType().GetProperty("TranslationLanguage").SetValue(info, new LanguageName("en"));
			info.GetType().GetProperty("DataType").SetValue(info, Ref("bible.64.1.1").DataType);
			SetField(core, "m_info", info);
			foreach (string pool in new[] { "m_poolWordNumber", "m_poolTextAlign" })
			{
				SetField(core, pool, new ObjectPool<IConnector>(new ConnectorPoolableObjectFactory(p => new PoolableConnector(new SQLiteConnection("Data Source=" + path), p)),
					new ObjectPoolConfig { WhenExhaustedAction = WhenExhaustedAction.Block, MaxActive = 10, MaxIdle = 1 }));
			}
			return (ReverseInterlinearResource) Activator.CreateInstance(typeof(ReverseInterlinearResource), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { core }, null);
		}

		static void SetField(object target, string name, object value)
		{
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

		// λόγος translated "Word" (John 1:1), "word" (John 1:14, Luke 8:11) and "words" (John 5:24, with an excused "the").
		static string CreateFixture(LemmaReference lemma)
		{
			string path = Path.Combine(Path.GetTempPath(), "021-ri-" + Guid.NewGuid().ToString("N") + ".db");
			using (var connection = new SQLiteConnection("Data Source=" + path))
			{
				connection.Open();
				Execute(connection, @"create table PropertyKind (Id integer primary key, Name text);
					create table WordProperty (Id integer primary key, PropertyKindId integer, Value blob);
					create table WordNumber (Id integer primary key, WordNumberKey blob);
					create table WordPropertyMapping (Id integer primary key, WordNumberId integer, WordPropertyId integer);
					create table OriginalWord (MappingEntityId integer, WordNumberKey blob);
					create table VerseReference (Id integer primary key, Reference blob);
					create table TranslationWord (DocumentPosition integer, WordKey text, VerseReferenceEntityId integer, MappingEntityId integer, IsExcuse integer, IsPrimary integer);
					insert into PropertyKind values (1, 'Lemma');");
				Execute(connection, "insert into WordProperty values (1, 1, @Lemma)", "Lemma", lemma.SaveToBytes());
				string[] references = { "bible.64.1.1", "bible.64.1.14", "bible.63.8.11", "bible.64.5.24" };
				string[] words = { "Word", "word", "word", "words" };
				for (int n = 1; n <= 4; n++)
				{
					byte[] wordNumber = CommonDataTypes.WordNumber.CreateReference("lbs/el/" + n).SaveToBytes();
					Execute(connection, "insert into WordNumber values (@N, @Key); insert into WordPropertyMapping values (@N, @N, 1); insert into OriginalWord values (@N, @Key);" +
						"insert into VerseReference values (@N, @Reference); insert into TranslationWord values (@Position, @Word, @N, @N, 0, 1);",
						"N", n, "Key", wordNumber, "Reference", Ref(references[n - 1]).SaveToBytes(), "Position", n * 40, "Word", words[n - 1]);
				}
				Execute(connection, "insert into TranslationWord values (159, 'the', 4, 4, 1, 1)");
			}
			return path;
		}

		[Fact]
		public void TranslationsThatStemAlikeAreOneGroup()
		{
			LemmaReference lemma = (LemmaReference) DataTypeManager.Instance.LoadReference("lemma.lbs.el.λόγος");
			string path = CreateFixture(lemma);
			try
			{
				CheckGroups(CreateReverseInterlinear(path), lemma);
			}
			finally
			{
				File.Delete(path);
			}
		}

		static void CheckGroups(ReverseInterlinearResource resource, LemmaReference lemma)
		{

			var groups = resource.GetJoinedTranslationsForLemma(Sytato.Utility.Threading.WorkState.None, lemma);
			Assert.Equal(2, groups.Count);

			var all = TranslationSectionUtility.GetJoinedTranslationsForLemma(resource, lemma, null, Sytato.Utility.Threading.WorkState.None);
			var single = Assert.Single(all);
			Assert.Equal(new[] { "word" }, single.StemmedWords.ToArray());
			Assert.Equal(4, single.References.Count);

			var inJohn = Assert.Single(TranslationSectionUtility.GetJoinedTranslationsForLemma(resource, lemma, new BookRange(Ref("bible.64")), Sytato.Utility.Threading.WorkState.None));
			Assert.Equal(new[] { "bible.64.1.1", "bible.64.1.14", "bible.64.5.24" }, inJohn.References.Select(r => r.SaveToString()).OrderBy(s => s, StringComparer.Ordinal).ToArray());

			Assert.Empty(TranslationSectionUtility.GetJoinedTranslationsForLemma(resource, lemma, new BookRange(Ref("bible.66")), Sytato.Utility.Threading.WorkState.None));
		}

		sealed class BookRange : ReferenceRange
		{
			public BookRange(DataTypeReference book) { m_references = new ReadOnlyCollection<DataTypeReference>(new[] { book }); }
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
