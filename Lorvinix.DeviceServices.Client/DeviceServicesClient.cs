using System;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.DeviceServices.Models;

namespace Lorvinix.DeviceServices.Client
{
	/// <summary>
	/// The client of the device services: the current user's devices, the registrations of applications on them, and
	/// the applications that can be downloaded.
	/// </summary>
	/// <remarks>Instances of this type are safe for concurrent use on multiple threads because no mutable state is used.</remarks>
	public sealed class DeviceServicesClient : JsonWebServiceClientBase
	{
		public DeviceServicesClient(Uri baseUri, DeviceServicesClientSettings settings)
			: base(baseUri, settings)
		{
			Devices = new DevicesClient(this);
			Registrations = new RegistrationsClient(this);
			Applications = new ApplicationsClient(this);
		}

		public DevicesClient Devices { get; }

		public RegistrationsClient Registrations { get; }

		public ApplicationsClient Applications { get; }

		/// <summary>
		/// GET devices and POST devices.
		/// </summary>
		public sealed class DevicesClient
		{
			internal DevicesClient(DeviceServicesClient client) => m_client = client;

			public Response.Devices.GetForCurrentUser GetForCurrentUser() =>
				m_client.CreateRequest<Response.Devices.GetForCurrentUser>("devices").GetResponse();

			/// <summary>
			/// Creates the device, or updates the user's device of the same hardware id.
			/// </summary>
			public Response.Devices.Create Create(DeviceDto device)
			{
				if (device == null)
					throw new ArgumentNullException(nameof(device));
				return m_client.CreateRequest<Response.Devices.Create>("devices").WithJsonContent(device).WithPostMethod().GetResponse();
			}

			private readonly DeviceServicesClient m_client;
		}

		/// <summary>
		/// GET registrations and POST registrations.
		/// </summary>
		public sealed class RegistrationsClient
		{
			internal RegistrationsClient(DeviceServicesClient client) => m_client = client;

			public Response.Registrations.GetForCurrentUser GetForCurrentUser() =>
				m_client.CreateRequest<Response.Registrations.GetForCurrentUser>("registrations").GetResponse();

			/// <summary>
			/// Creates the registration, or updates the registration of the same application on the device.
			/// </summary>
			public Response.Registrations.Create Create(RegistrationDto registration)
			{
				if (registration == null)
					throw new ArgumentNullException(nameof(registration));
				return m_client.CreateRequest<Response.Registrations.Create>("registrations").WithJsonContent(registration).WithPostMethod().GetResponse();
			}

			private readonly DeviceServicesClient m_client;
		}

		/// <summary>
		/// GET applications.
		/// </summary>
		public sealed class ApplicationsClient
		{
			internal ApplicationsClient(DeviceServicesClient client) => m_client = client;

			/// <summary>
			/// The names of the applications, only those that can be downloaded if <paramref name="downloadable"/>.
			/// </summary>
			public Response.Applications.GetApplications GetApplications(bool downloadable) =>
				m_client.CreateRequest<Response.Applications.GetApplications>("applications?downloadable={downloadable}", new { downloadable = downloadable ? "true" : "false" }).GetResponse();

			private readonly DeviceServicesClient m_client;
		}
	}

	/// <summary>
	/// The settings of a <see cref="DeviceServicesClient"/>.
	/// </summary>
	public sealed class DeviceServicesClientSettings : JsonWebServiceClientSettings
	{
	}
}
