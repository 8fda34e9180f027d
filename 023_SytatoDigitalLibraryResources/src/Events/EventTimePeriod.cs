/*
 * Holds one named event time period: its id, an optional parent id, a title, and a kind name and
 * title. Each property is set once by the constructor, which only this assembly can call.
 */
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.Events
{
	public sealed class EventTimePeriod
	{
		[NotNull]
		public string Id { get; private set; }
		[CanBeNull]
		public string ParentId { get; private set; }
		[NotNull]
		public string Title { get; private set; }
		[NotNull]
		public string KindName { get; private set; }
		[NotNull]
		public string KindTitle { get; private set; }

		internal EventTimePeriod(string id, string parentId, string title, string kindName, string kindTitle)
		{
			Id = id;
			ParentId = parentId;
			Title = title;
			KindName = kindName;
			KindTitle = kindTitle;
		}
	}
}
