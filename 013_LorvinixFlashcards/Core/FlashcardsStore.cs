using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Lorvinix.Mobile;
using Lorvinix.Mobile.SQLite;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// A stack of cards. A deleted stack is kept (as a tombstone) until a sync has told the service.
	/// </summary>
	public sealed class Stack
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public DateTimeOffset Modified { get; set; }
		public bool IsDeleted { get; set; }
		public List<Card> Cards { get; set; } = new List<Card>();
	}

	/// <summary>
	/// A card: its front, its back, the address of its pronunciation (if any) and whether its text is Hebrew.
	/// The study record (times seen, memorized) stays on the device.
	/// </summary>
	public sealed class Card
	{
		public string Id { get; set; }
		public string Front { get; set; }
		public string Back { get; set; }
		public string AudioUrl { get; set; }
		public bool IsHebrew { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public int TimesSeen { get; set; }
		[Newtonsoft.Json.JsonIgnore]
		public bool IsMemorized { get; set; }
	}

	/// <summary>
	/// The app's local store: stacks, cards, their study record and the settings, in "Flashcards.db" of the
	/// current user's data folder (opened for each call, so it follows sign-in and sign-out).
	/// </summary>
	public sealed class FlashcardsStore
	{
		public FlashcardsStore(UserDataConnectorProviderFactory connectorFactory)
		{
			m_connectorFactory = connectorFactory;
		}

		public IReadOnlyList<Stack> GetStacks(bool includeDeleted = false)
		{
			using (SQLiteConnector connector = Open())
			{
				var stacks = new List<Stack>();
				using (IDataReader reader = connector.ExecuteReader("select Id, Title, Modified, IsDeleted from Stacks where IsDeleted = 0 or @all = 1 order by rowid", "@all", includeDeleted ? 1 : 0))
				{
					while (reader.Read())
						stacks.Add(new Stack { Id = reader.GetString(0), Title = reader.GetString(1), Modified = DateTimeOffset.Parse(reader.GetString(2), CultureInfo.InvariantCulture), IsDeleted = reader.GetInt64(3) != 0 });
				}
				foreach (Stack stack in stacks)
					stack.Cards = ReadCards(connector, stack.Id);
				return stacks;
			}
		}

		public Stack GetStack(string stackId)
		{
			return GetStacks().FirstOrDefault(x => x.Id == stackId);
		}

		public Stack AddStack(string title)
		{
			var stack = new Stack { Id = Guid.NewGuid().ToString("N"), Title = title, Modified = DateTimeOffset.UtcNow };
			SaveStack(stack);
			return stack;
		}

		public void AddCard(string stackId, Card card)
		{
			card.Id = card.Id ?? Guid.NewGuid().ToString("N");
			using (SQLiteConnector connector = Open())
			{
				Execute(connector, "insert into Cards (Id, StackId, Position, Front, Back, AudioUrl, IsHebrew) values (@id, @stack, (select count(*) from Cards where StackId = @stack), @front, @back, @audio, @hebrew)",
					"@id", card.Id, "@stack", stackId, "@front", card.Front, "@back", card.Back, "@audio", card.AudioUrl, "@hebrew", card.IsHebrew ? 1 : 0);
				Touch(connector, stackId);
			}
		}

		/// <summary>
		/// Marks the stack deleted (and changed), so the next sync deletes it at the service too.
		/// </summary>
		public void DeleteStack(string stackId)
		{
			using (SQLiteConnector connector = Open())
			{
				Execute(connector, "update Stacks set IsDeleted = 1 where Id = @id", "@id", stackId);
				Touch(connector, stackId);
			}
		}

		/// <summary>
		/// Writes a stack and its cards as given (a sync's result), keeping the study record of the cards that stay.
		/// </summary>
		public void SaveStack(Stack stack)
		{
			using (SQLiteConnector connector = Open())
			{
				Execute(connector, "insert or replace into Stacks (Id, Title, Modified, IsDeleted) values (@id, @title, @modified, @deleted)",
					"@id", stack.Id, "@title", stack.Title, "@modified", stack.Modified.ToString("o", CultureInfo.InvariantCulture), "@deleted", stack.IsDeleted ? 1 : 0);
				Execute(connector, "delete from Cards where StackId = @stack and Id not in (select value from json_each(@ids))", "@stack", stack.Id, "@ids", Newtonsoft.Json.JsonConvert.SerializeObject(stack.Cards.Select(x => x.Id)));
				for (int i = 0; i < stack.Cards.Count; i++)
				{
					Card card = stack.Cards[i];
					Execute(connector, "insert into Cards (Id, StackId, Position, Front, Back, AudioUrl, IsHebrew) values (@id, @stack, @position, @front, @back, @audio, @hebrew) " +
						"on conflict(Id) do update set Position = @position, Front = @front, Back = @back, AudioUrl = @audio, IsHebrew = @hebrew",
						"@id", card.Id, "@stack", stack.Id, "@position", i, "@front", card.Front, "@back", card.Back, "@audio", card.AudioUrl, "@hebrew", card.IsHebrew ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// Records an answer: "got it" memorizes the card, "missed it" forgets it.
		/// </summary>
		public void RecordAnswer(string cardId, bool gotIt)
		{
			using (SQLiteConnector connector = Open())
				Execute(connector, "update Cards set TimesSeen = TimesSeen + 1, IsMemorized = @memorized where Id = @id", "@id", cardId, "@memorized", gotIt ? 1 : 0);
		}

		public void ResetStatistics(string stackId)
		{
			using (SQLiteConnector connector = Open())
				Execute(connector, "update Cards set TimesSeen = 0, IsMemorized = 0 where StackId = @stack", "@stack", stackId);
		}

		public string GetSetting(string name)
		{
			using (SQLiteConnector connector = Open())
			using (IDataReader reader = connector.ExecuteReader("select Value from Settings where Name = @name", "@name", name))
				return reader.Read() ? reader.GetString(0) : null;
		}

		public void SetSetting(string name, string value)
		{
			using (SQLiteConnector connector = Open())
				Execute(connector, "insert or replace into Settings (Name, Value) values (@name, @value)", "@name", name, "@value", value);
		}

		/// <summary>
		/// The folder of the current user's data (where the custom background picture is kept).
		/// </summary>
		public string GetUserDataFolder()
		{
			return m_connectorFactory.GetUserDataFolder();
		}

		private static List<Card> ReadCards(SQLiteConnector connector, string stackId)
		{
			var cards = new List<Card>();
			using (IDataReader reader = connector.ExecuteReader("select Id, Front, Back, AudioUrl, IsHebrew, TimesSeen, IsMemorized from Cards where StackId = @stack order by Position", "@stack", stackId))
			{
				while (reader.Read())
				{
					cards.Add(new Card
					{
						Id = reader.GetString(0),
						Front = reader.IsDBNull(1) ? null : reader.GetString(1),
						Back = reader.IsDBNull(2) ? null : reader.GetString(2),
						AudioUrl = reader.IsDBNull(3) ? null : reader.GetString(3),
						IsHebrew = reader.GetInt64(4) != 0,
						TimesSeen = (int) reader.GetInt64(5),
						IsMemorized = reader.GetInt64(6) != 0,
					});
				}
			}
			return cards;
		}

		private static void Touch(SQLiteConnector connector, string stackId)
		{
			Execute(connector, "update Stacks set Modified = @modified where Id = @id", "@id", stackId, "@modified", DateTimeOffset.UtcNow.ToString("o", CultureInfo.InvariantCulture));
		}

		private SQLiteConnector Open()
		{
			SQLiteConnector connector = m_connectorFactory.CreateConnector("Flashcards.db");
			Execute(connector, @"create table if not exists Stacks (Id text primary key, Title text not null, Modified text not null, IsDeleted int not null default 0);
				create table if not exists Cards (Id text primary key, StackId text not null, Position int not null, Front text, Back text, AudioUrl text, IsHebrew int not null default 0, TimesSeen int not null default 0, IsMemorized int not null default 0);
				create table if not exists Settings (Name text primary key, Value text);");
			return connector;
		}

		private static void Execute(SQLiteConnector connector, string sql, params object[] parameterNamesAndValues)
		{
			using (IDataReader reader = connector.ExecuteReader(sql, parameterNamesAndValues))
			{
				do
					reader.Read();
				while (reader.NextResult());
			}
		}

		private readonly UserDataConnectorProviderFactory m_connectorFactory;
	}
}
