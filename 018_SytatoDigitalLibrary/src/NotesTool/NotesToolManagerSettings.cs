/*
 * Carries a notes tool manager's settings as freely settable, unchecked properties: a user id, a
 * connector provider factory, a resource-label lookup delegate and a notes service.
 */
using System;
using System.Collections.Generic;
using Torbevex.NotesApi.Core;
using Sytato.Utility.Data;

// ReSharper disable once CheckNamespace
namespace Sytato.DigitalLibrary.NotesTool
{
	public sealed class NotesToolManagerSettings
	{
		public int UserId { get; set; }

		public ConnectorProviderFactory ConnectorProviderFactory { get; set; }

		public Func<IReadOnlyList<string>, Dictionary<string, string>> GetResourceLabels { get; set; }

		public INotesDigitalLibraryService NotesDigitalLibraryService { get; set; }
	}
}
