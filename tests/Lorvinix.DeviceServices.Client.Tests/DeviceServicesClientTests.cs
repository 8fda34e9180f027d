/*
 * Exercises DeviceServicesClient end to end against a DeviceServicesHandler registered on a
 * ServiceHost. xUnit builds a new instance for each test, so every test gets its own host and
 * handler, and Dispose shuts the host down. The handler is seeded with two applications, one added
 * with true and one with false. The single test covers device create-or-update, registration, the
 * per-user listings and the filtered application list, all through the client's typed responses.
 */
using System;
using System.Linq;
using Lorvinix.DeviceServices.Models;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.DeviceServices.Client.Tests
{
	// DeviceServicesClient against the stand-in device services.
	public sealed class DeviceServicesClientTests : IDisposable
	{
		public DeviceServicesClientTests()
		{
			m_host = new ServiceHost();
			var handler = new DeviceServicesHandler();
			handler.AddApplication("Reader", true);
			handler.AddApplication("Indexer", false);
			// The client is given the URI that Register returns, so its requests reach this test's
			// host. IgnoresExtraProperties lets responses carry properties the DTOs lack without
			// failing to read.
			m_client = new DeviceServicesClient(m_host.Register("deviceservices", handler), new DeviceServicesClientSettings { JsonInputSettings = new Sytato.Utility.Json.JsonInputSettings { IgnoresExtraProperties = true } });
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void DeviceIsCreatedThenUpdatedAndRegistered()
		{
			var created = m_client.Devices.Create(new DeviceDto { HardwareId = "hw1", Name = "Phone" }).Created;
			// A second Create with the same HardwareId answers OK instead of Created and keeps the
			// first Id, so the hardware id decides whether a create becomes an update.
			var updated = m_client.Devices.Create(new DeviceDto { HardwareId = "hw1", Name = "My phone" });
			Assert.Equal(created.Id, updated.OK.Id);
			Assert.Equal("My phone", updated.OK.Name);
			Assert.Equal("ArgumentException", m_client.Devices.Create(new DeviceDto { Name = "no hardware id" }).BadRequest.ExceptionType);

			var registration = m_client.Registrations.Create(new RegistrationDto { DeviceId = created.Id, Application = "Reader", ApplicationVersion = "1.0" }).Created;
			// A registration naming a device id the handler never created is refused as
			// BadRequest.
			Assert.NotNull(m_client.Registrations.Create(new RegistrationDto { DeviceId = "unknown", Application = "Reader" }).BadRequest);

			Assert.Equal(created.Id, m_client.Devices.GetForCurrentUser().OK.Devices.Single().Id);
			Assert.Equal(registration.Id, m_client.Registrations.GetForCurrentUser().OK.Registrations.Single().Id);
			// GetApplications(true) returns only "Reader", the application added with true; with
			// false both come back.
			Assert.Equal(new[] { "Reader" }, m_client.Applications.GetApplications(true).OK.Applications);
			Assert.Equal(2, m_client.Applications.GetApplications(false).OK.Applications.Count);
		}

		private readonly ServiceHost m_host;
		private readonly DeviceServicesClient m_client;
	}
}
