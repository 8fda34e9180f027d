using System;
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi
{
	/// <summary>
	/// A resource that can be installed on the local machine.
	/// </summary>
	public sealed class LibApiResource
	{
		private readonly String m_resourceId;
		private readonly String m_title;

		/// <summary>
		/// The resource identifier.
		/// </summary>
		public String ResourceId { get { return m_resourceId; } }

		/// <summary>
		/// The resource title.
		/// </summary>
		public String Title { get { return m_title; } }

		/// <summary>
		/// Copies both values at construction, so later changes to the DTO do not affect this
		/// object; resourceDto must not be null.
		/// </summary>
		internal LibApiResource(ResourceDto resourceDto)
		{
			m_resourceId = resourceDto.ResourceId;
			m_title = resourceDto.Title;
		}
	}
}
