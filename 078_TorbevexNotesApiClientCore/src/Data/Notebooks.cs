using System;
using Sytato.Utility;
using Torbevex.NotesApi.Core;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// Helpers for notebooks.
	/// </summary>
	public static class Notebooks
	{
		/// <summary>
		/// The key that orders notebooks by title: the title shown (the custom title, else the default one) case-folded,
		/// then the external id, so that equal titles keep a stable order.
		/// </summary>
		public static string GetTitleSortKey(LanguageName language, StringComparer stringComparer, RoleId role, string contentOrigin, string defaultTitle, string customTitle, string externalId) =>
			GetTitleSortKey(customTitle ?? defaultTitle, externalId);

		/// <summary>
		/// The title part of the key, for a title and external id.
		/// </summary>
		public static string GetTitleSortKey(string title, string externalId) => (title ?? "").ToUpperInvariant().ToLowerInvariant() + "\u0001" + externalId;
	}
}
