/*
 * Holds one resource on success or a service error otherwise. The error constructor leaves
 * Resource null.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service {
	public sealed class UnownedResourceResult : LibApiServiceResult {
		private readonly ResourceDto m_resource;

		public UnownedResourceResult(ResourceDto resource) {
			m_resource = resource;
		}

		public UnownedResourceResult(LibApiServiceError error) : base(error) { }

		public ResourceDto Resource {
			get { return m_resource; }
		}
	}
}
