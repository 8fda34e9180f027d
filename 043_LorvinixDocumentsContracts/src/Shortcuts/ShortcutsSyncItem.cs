/*
 * Defines the synced record for one shortcut: a titled, ranked command, optionally tied to a
 * resource, with display settings and an icon given as a URI or as raw bytes. The JSON attributes
 * map each property to a short field name and leave out nulls. The overrides plug into the
 * SyncItem base for equivalence checks, cloning and validation. MergeChanges builds a three-way
 * merge result from a clone of the newer item, then replaces each property with its merged value.
 * IDs are GUIDs in the string form that ConvertGuidToId produces.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Converters;

namespace Lorvinix.Documents.Contracts.Shortcuts
{
	public sealed class ShortcutsSyncItem : SyncItem
	{
		public const string ServiceName = "Shortcuts";

		public ShortcutsSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("rank", NullValueHandling = NullValueHandling.Ignore)]
		public long Rank { get; set; }

		[JsonProperty("command", NullValueHandling = NullValueHandling.Ignore)]
		public string Command { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		/// <summary>
		/// When DisplayMode equals IconOnly, Newtonsoft compares it with the DefaultValue attribute
		/// and leaves the field out of the serialized JSON.
		/// </summary>
		[JsonProperty("displayMode", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(ShortcutDisplayMode.IconOnly)]
		public ShortcutDisplayMode DisplayMode { get; set; }

		[JsonProperty("customLabel", NullValueHandling = NullValueHandling.Ignore)]
		public string CustomLabel { get; set; }

		[JsonProperty("iconUri", NullValueHandling = NullValueHandling.Ignore)]
		public string IconUri { get; set; }

		[JsonProperty("iconBytes", NullValueHandling = NullValueHandling.Ignore)]
		public byte[] IconBytes { get; set; }

		public static string ConvertGuidToId(Guid guid)
		{
			return guid.ToLowerNoDashString();
		}

		public static Guid ConvertIdToGuid(string id)
		{
			Guid? guid = TryConvertIdToGuid(id);
			if (guid == null)
				throw new SyncItemException("ID must be a GUID in the default format.");
			return guid.Value;
		}

		/// <summary>
		/// Accepts an id only when GuidUtility.TryParse reads it and it equals the string
		/// ConvertGuidToId makes from the parsed value, so any other spelling that still parses
		/// yields null; ConvertIdToGuid turns that null into a SyncItemException.
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid temp;
			return (GuidUtility.TryParse(id, out temp)
							&& id == ConvertGuidToId(temp))
						 ? temp : (Guid?)null;
		}

		public ShortcutsSyncItem Clone()
		{
			return (ShortcutsSyncItem) CloneCore();
		}

		public static ShortcutsSyncItem MergeChanges(MergeTriple<ShortcutsSyncItem> mergeTriple)
		{
			// Cloning Newer keeps its base SyncItem state and gives a separate object for the
			// merged properties to overwrite.
			ShortcutsSyncItem result = mergeTriple.Newer.Clone();

			result.Title = mergeTriple.MergeProperty(y => y.Title);
			result.Rank = mergeTriple.MergeProperty(y => y.Rank);

			// Command and ResourceId are passed as one anonymous-type value, which C# compares
			// member by member, so the pair is merged as a unit rather than field by field.
			var command = mergeTriple.MergeProperty(y => new { Command = y.Command, ResourceId = y.ResourceId });
			result.Command = command.Command;
			result.ResourceId = command.ResourceId;

			result.DisplayMode = mergeTriple.MergeProperty(y => y.DisplayMode);
			result.CustomLabel = mergeTriple.MergeProperty(y => y.CustomLabel);
			// Arrays compare by reference by default, so the ArrayUtility.AreEqual comparer is
			// supplied to make icons with equal contents count as equal.
			result.IconBytes = mergeTriple.MergeProperty(y => y.IconBytes, new GenericEqualityComparer<byte[]>(ArrayUtility.AreEqual));
			result.IconUri = mergeTriple.MergeProperty(y => y.IconUri);

			return result;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			ShortcutsSyncItem otherItem = other as ShortcutsSyncItem;
			// Strings compare by value with ==, and IconBytes compares by contents; another
			// SyncItem that is not a ShortcutsSyncItem is never equivalent.
			return otherItem != null
						 && Title == otherItem.Title
						 && Rank == otherItem.Rank
						 && Command == otherItem.Command
						 && ResourceId == otherItem.ResourceId
						 && DisplayMode == otherItem.DisplayMode
						 && CustomLabel == otherItem.CustomLabel
						 && IconUri == otherItem.IconUri
						 && ArrayUtility.AreEqual(IconBytes, otherItem.IconBytes);
		}

		protected override SyncItem CloneCore()
		{
			return new ShortcutsSyncItem(this);
		}

		/// <summary>
		/// Checks run in order and the first failure throws; an empty Title or Command passes,
		/// since only null is rejected, and ResourceId is checked only when it is non-empty.
		/// </summary>
		protected override void ValidateCore()
		{
			if (this.Title == null)
			{
				throw new SyncItemException("Shortcut must have a title");
			}

			// Rank is a long, so zero and every negative value fail here.
			if (this.Rank <= 0)
			{
				throw new SyncItemException("Rank must be greater than zero");
			}

			if (this.Command == null)
			{
				throw new SyncItemException("Shortcut must have a command");
			}

			if (!this.ResourceId.IsNullOrEmpty() && !ResourceIdUtility.IsLegalId(this.ResourceId))
			{
				throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(this.ResourceId));
			}
		}

		/// <summary>
		/// Used by CloneCore; base(source) copies the base state, and IconBytes gets its own array
		/// through Array.Clone so changing the clone's bytes leaves the source's bytes alone.
		/// </summary>
		private ShortcutsSyncItem(ShortcutsSyncItem source)
			: base(source)
		{
			this.Title = source.Title;
			this.Rank = source.Rank;
			this.Command = source.Command;
			this.ResourceId = source.ResourceId;
			this.DisplayMode = source.DisplayMode;
			this.CustomLabel = source.CustomLabel;
			this.IconUri = source.IconUri;
			this.IconBytes = source.IconBytes != null ? (byte[]) source.IconBytes.Clone() : null;
		}

		public static readonly long DefaultRankGap = 1000000000L;
	}
}
