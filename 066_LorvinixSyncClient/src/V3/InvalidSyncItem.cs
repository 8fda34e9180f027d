using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// An item received from the server that failed validation; it carries the errors instead of content.
	/// </summary>
	public sealed class InvalidSyncItem : SyncItem
	{
		public InvalidSyncItem(string renderedSyncId, IEnumerable<string> validationErrors, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson)
			: base(renderedSyncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			ValidationErrors = new ReadOnlyCollection<string>((validationErrors ?? Enumerable.Empty<string>()).ToList());
		}

		public ReadOnlyCollection<string> ValidationErrors { get; }

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			return other is InvalidSyncItem that && that.ValidationErrors.SequenceEqual(ValidationErrors);
		}
	}
}
