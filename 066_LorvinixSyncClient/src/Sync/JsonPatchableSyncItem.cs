using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Lorvinix.Sync.Patch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync
{
	/// <summary>
	/// A sync item that can travel as a patch against the revision it is based on. A patch carries the
	/// <see cref="PatchCheck"/> of the whole item, so that the receiver can verify the item it rebuilds.
	/// </summary>
	public abstract class JsonPatchableSyncItem<T> : SyncItem, IJsonPatchableSyncItem
		where T : JsonPatchableSyncItem<T>
	{
		protected JsonPatchableSyncItem()
		{
		}

		protected JsonPatchableSyncItem(JsonPatchableSyncItem<T> source)
			: base(source)
		{
		}

		/// <summary>
		/// The patch this item carries; null for a whole item.
		/// </summary>
		[JsonIgnore]
		public JsonPatch Patch { get; set; }

		/// <summary>
		/// The check of the whole item a patch rebuilds (see <see cref="CreatePatchCheck"/>).
		/// </summary>
		[JsonProperty("patchCheck", NullValueHandling = NullValueHandling.Ignore)]
		public string PatchCheck { get; set; }

		public bool IsPatch()
		{
			return Patch != null;
		}

		/// <summary>
		/// Makes this item a patch against <paramref name="original"/>, the version it is based on.
		/// </summary>
		public void CreatePatch(SyncItem original)
		{
			JObject content = JsonPatch.GetContent(this);
			Patch = JsonPatch.Create(JsonPatch.GetContent(original), content);
			PatchCheck = CreatePatchCheck(content);
		}

		/// <summary>
		/// The check of an item's JSON content: the SHA-1 of its compact form with the properties in
		/// ordinal order (the order of a patched item is that of its original), as lowercase hex.
		/// </summary>
		protected static string CreatePatchCheck(JToken item)
		{
			JToken ordered = item is JObject obj ? new JObject(obj.Properties().OrderBy(x => x.Name, StringComparer.Ordinal).Select(x => new JProperty(x))) : item;
			using (var sha1 = SHA1.Create())
				return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(ordered.ToString(Formatting.None)))).Replace("-", "").ToLowerInvariant();
		}

		/// <summary>
		/// Throws <see cref="SyncItemPatchException"/> if the item that applying this patch to
		/// <paramref name="patchableItem"/> gave doesn't match the patch check.
		/// </summary>
		protected virtual void VerifyPatchCheck(T patchableItem, JToken patched)
		{
			if (PatchCheck != CreatePatchCheck(patched))
				throw new SyncItemPatchException("The patched item of '" + patchableItem?.Id + "' doesn't match its patch check.");
		}

		/// <summary>
		/// Items are equivalent only if they carry the same patch (or none).
		/// </summary>
		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var that = other as JsonPatchableSyncItem<T>;
			return that != null && that.PatchCheck == PatchCheck &&
				JToken.DeepEquals(that.Patch?.Changes, Patch?.Changes);
		}
	}

	/// <summary>
	/// A sync item that a store submits as a patch when it keeps the version the item is based on.
	/// </summary>
	public interface IJsonPatchableSyncItem
	{
		JsonPatch Patch { get; }

		string PatchCheck { get; }

		void CreatePatch(SyncItem original);
	}
}
