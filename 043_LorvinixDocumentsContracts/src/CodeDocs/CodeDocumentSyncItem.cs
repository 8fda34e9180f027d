using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.CodeDocs
{
	/// <summary>
	/// Sync item for a code document: its title and its lines of code; its id is the document id.
	/// </summary>
	public sealed class CodeDocumentSyncItem : SyncItem
	{
		public CodeDocumentSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Code { get; set; }

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as CodeDocumentSyncItem;
			return that != null && that.Title == Title && that.Code.AreEqual(Code);
		}

		protected override SyncItem CloneCore()
		{
			return new CodeDocumentSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// SyncItem.Validate already requires an id; nothing more is checked.
		}

		private CodeDocumentSyncItem(CodeDocumentSyncItem item)
			: base(item)
		{
			Title = item.Title;
			Code = item.Code;
		}
	}
}
