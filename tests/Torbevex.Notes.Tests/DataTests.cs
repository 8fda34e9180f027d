using System;
using System.Data.SQLite;
using System.Linq;
using Torbevex.Data;
using Xunit;

namespace Torbevex.Notes.Tests
{
	public sealed class DataTests
	{
		public sealed class NoteRow
		{
			public long NoteId { get; set; }
			public string ExternalId { get; set; }
			public bool IsDeleted { get; set; }
		}

		public sealed class TagRow
		{
			public long TagId { get; set; }
			public string Text { get; set; }
		}

		public enum Kind { Note = 0, Notebook = 6 }

		static DbConnector Open()
		{
			var connector = DbConnector.Create(new SQLiteConnection("Data Source=:memory:"), new DbConnectorSettings { AutoOpen = true });
			connector.ExecuteNoCache(@"create table Notes (NoteId integer primary key, ExternalId text, IsDeleted integer, Kind integer);
				create table Tags (TagId integer primary key, NoteId integer, Text text);");
			return connector;
		}

		[Fact]
		public void RowsReadIntoScalarsEnumsRecordsAndTuples()
		{
			using (var connector = Open())
			{
				Assert.Equal(1, connector.Execute("insert into Notes (ExternalId, IsDeleted, Kind) values (@Id, @IsDeleted, @Kind);", ("Id", "a"), ("IsDeleted", true), ("Kind", Kind.Notebook)));
				connector.Execute("insert into Notes (ExternalId, IsDeleted, Kind) values ('b', 0, 0); insert into Tags (NoteId, Text) values (1, 'x');");

				Assert.Equal(2L, connector.QueryFirst<long>("select count(*) from Notes;"));
				Assert.Equal(Kind.Notebook, connector.QueryFirst<Kind>("select Kind from Notes where ExternalId = @Id;", ("Id", "a")));
				Assert.Null(connector.QueryFirstOrDefault<string>("select ExternalId from Notes where NoteId = 99;"));
				Assert.True(connector.QueryFirst<NoteRow>("select NoteId, ExternalId, IsDeleted from Notes where NoteId = 1;").IsDeleted);

				// tuple items split on a column named null; a left join that finds nothing gives a null record
				var rows = connector.Query<(NoteRow Note, TagRow Tag)>(@"select n.NoteId, n.ExternalId, n.IsDeleted, null, t.TagId, t.Text
					from Notes n left join Tags t on t.NoteId = n.NoteId order by n.NoteId;");
				Assert.Equal(new[] { "a", "b" }, rows.Select(x => x.Note.ExternalId));
				Assert.Equal("x", rows[0].Tag.Text);
				Assert.Null(rows[1].Tag);
				Assert.Equal((1L, Kind.Notebook), connector.QueryFirst<(long, Kind)>("select NoteId, Kind from Notes where NoteId = 1;"));
				Assert.Throws<InvalidOperationException>(() => connector.QueryFirst<long>("select NoteId from Notes where NoteId = 99;"));
			}
		}

		[Fact]
		public void TransactionRollsBackUnlessCommitted()
		{
			using (var connector = Open())
			{
				using (connector.BeginTransaction())
					connector.Execute("insert into Notes (ExternalId) values ('lost');");
				Assert.Null(connector.Transaction);
				using (connector.BeginTransaction())
				{
					connector.Execute("insert into Notes (ExternalId) values ('kept');");
					connector.CommitTransaction();
				}
				Assert.Equal(new[] { "kept" }, connector.Query<string>("select ExternalId from Notes;"));
			}
		}
	}
}
