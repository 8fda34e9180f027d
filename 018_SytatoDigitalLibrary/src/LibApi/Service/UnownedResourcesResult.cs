/*
 * Holds unowned resources on success or a service error otherwise. When built from an error,
 * Resources stays null, so callers should check for the error first.
 */
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.LibApi.Service {
	public sealed class UnownedResourcesResult : LibApiServiceResult {
		private readonly ReadOnlyCollection<ResourceDto> m_resources;

		public UnownedResourcesResult(IEnumerable<ResourceDto> resources) {
			// The sequence is exposed as a ReadOnlyCollection, which gives callers no way to add
			// or remove items.
			m_resources = resources.ToReadOnlyCollection();
		}

		public UnownedResourcesResult(LibApiServiceError error) : base(error) { }

		public ReadOnlyCollection<ResourceDto> Resources {
			get { return m_resources; }
		}
	}
}
