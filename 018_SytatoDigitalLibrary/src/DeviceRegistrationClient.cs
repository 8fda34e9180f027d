/*
 * Keeps a cached list of the current user's devices and registrations from a device-services web
 * client, and sends create requests for devices and registrations. Each public operation checks
 * that request settings were set, then starts an iterator on the shared work group. The iterator
 * builds or reuses the one cached service client, switches to the thread pool for the web calls,
 * and switches back to the synchronization context before it sets properties or invokes callbacks.
 * A successful create runs the refresh iterator inline before it reports the new id, so Devices
 * and Registrations include the new item by the time the callback fires.
 * SetWebServiceRequestSettings must be called before any operation does work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using Lorvinix.DeviceServices.Client;
using Lorvinix.DeviceServices.Client.Response;
using Lorvinix.DeviceServices.Models;

namespace Sytato.DigitalLibrary
{
	internal sealed class DeviceRegistrationClient : NotifyPropertyChangedThreadSafeBase, IDisposable
	{
		/// <summary>
		/// Property names are derived from the expressions and passed to SetPropertyField, so
		/// change notifications carry the same names the getters expose.
		/// </summary>
		public static readonly string DevicesProperty = ExpressionUtility.GetPropertyName((DeviceRegistrationClient m) => m.Devices);
		public static readonly string RegistrationsProperty = ExpressionUtility.GetPropertyName((DeviceRegistrationClient m) => m.Registrations);

		private static readonly Logger Log = LogManager.GetLogger("MobileDeviceRegistrationClient");
		/// <summary>
		/// Starts as an empty collection, whereas m_registrations stays null until the first
		/// successful refresh.
		/// </summary>
		private ReadOnlyCollection<DeviceInfo> m_devices;
		/// <summary>
		/// Created lazily by the first work iterator and reused afterwards, so settings passed
		/// later to SetWebServiceRequestSettings do not change an existing client.
		/// </summary>
		private DeviceServicesClient m_deviceServices = null;
		private AsyncWorkGroup m_workgroup;
		private WebServiceRequestSettings m_settings;
		/// <summary>
		/// Passed by ref to DispatcherAsyncWorker.Start for refresh work only; the create
		/// operations start without a token.
		/// </summary>
		private AsyncWorkToken m_tokenRefreshMobileDevices;
		private ReadOnlyCollection<DeviceRegistrationInfo> m_registrations;
		
		public DeviceRegistrationClient()
		{
			m_devices = ListUtility.CreateReadOnlyCollection<DeviceInfo>();
			m_workgroup = new AsyncWorkGroup();
		}

		public void SetWebServiceRequestSettings(WebServiceRequestSettings settings)
		{
			m_settings = settings;
		}

		/// <summary>
		/// Unlike the create methods, a missing settings object returns here without logging and
		/// without calling onRefreshFinished.
		/// </summary>
		public void RefreshDevices(Action onRefreshFinished)
		{
			if(m_settings == null)
				return;

			DispatcherAsyncWorker.Start(m_workgroup, RefreshDevicesWork(this, m_settings, onRefreshFinished), ref m_tokenRefreshMobileDevices);
		}

		public void CreateOrUpdateDeviceInfo(string hardwareId, string model, string platform, string operatingSystem, string name, Action<string> onDeviceInfoCreatedOrUpdated)
		{
			if (m_settings == null)
			{
                // The callback still runs, with null, so the caller gets its null result on this
                // path as well.
                LogDeviceRegistrationClientError("Settings need to be initialized before attempting to create a new device info", onDeviceInfoCreatedOrUpdated);
				return;
			}

			DispatcherAsyncWorker.Start(m_workgroup, CreateOrUpdateDeviceInfoWork(this, m_settings, hardwareId, model, platform, operatingSystem, name, onDeviceInfoCreatedOrUpdated));
		}

		public void CreateOrUpdateDeviceRegistration(string deviceId, string applicationNameForRegistration, string applicationVersion, Action<string> onDeviceRegistrationCreatedOrUpdated)
		{
			if (m_settings == null)
			{
                LogDeviceRegistrationClientError("Settings need to be initialized before attempting to create a new device registration", onDeviceRegistrationCreatedOrUpdated);
				return;
			}

			DispatcherAsyncWorker.Start(m_workgroup, CreateOrUpdateDeviceRegistrationWork(this, m_settings, deviceId, applicationNameForRegistration, applicationVersion, onDeviceRegistrationCreatedOrUpdated));
		}

		public ReadOnlyCollection<DeviceInfo> Devices
		{
			get
			{
				return m_devices;
			}
			private set
			{
				SetPropertyField(DevicesProperty, value, ref m_devices);
			}
		}

		public ReadOnlyCollection<DeviceRegistrationInfo> Registrations
		{
			get
			{
				return m_registrations;
			}
			private set
			{
				SetPropertyField(RegistrationsProperty, value, ref m_registrations);
			}
		}

		/// <summary>
		/// Raised after a successful refresh has replaced both Devices and Registrations, and
		/// before onRefreshFinished runs.
		/// </summary>
		public event EventHandler DevicesUpdated;

		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_workgroup);
		}

		/// <summary>
		/// Reads the base address from configuration, ignores unknown JSON properties in responses,
		/// and stores the client on self so later work reuses it.
		/// </summary>
		private static DeviceServicesClient BuildDeviceServices(DeviceRegistrationClient self, WebServiceRequestSettings settings)
		{
			var baseUri = ServiceEndpointUtility.GetConfigurationUri("DeviceServicesUri");

			var jsonSettings = new Sytato.Utility.Json.JsonInputSettings
			{
				IgnoresExtraProperties = true
			};
			var services =  new DeviceServicesClient(baseUri, new DeviceServicesClientSettings
			{
				RequestSettings = settings,
				JsonInputSettings = jsonSettings
			});

			self.m_deviceServices = services;
			return services;
		}

		private static IEnumerable<AsyncAction> RefreshDevicesWork(DeviceRegistrationClient self, WebServiceRequestSettings settings, Action onRefreshFinished)
		{
			// The client is built before the switch to the thread pool, so its construction
			// happens on the calling context.
			DeviceServicesClient deviceServices = self.m_deviceServices ?? BuildDeviceServices(self, settings);
			yield return AsyncActions.SwitchToThreadPool;

			Lorvinix.DeviceServices.Client.Response.Devices.GetForCurrentUser getForCurrentUserDevicesResponse;
			try
			{
				// The three requests run one after another; any WebServiceException or a response
				// without OK ends the refresh with Devices and Registrations unchanged and
				// onRefreshFinished never called.
				getForCurrentUserDevicesResponse = deviceServices.Devices.GetForCurrentUser();
			}
			catch (WebServiceException e)
			{
				ApplicationUtility.LogException(e, "Error retrieving devices for current user");
				yield break;
			}
			if (getForCurrentUserDevicesResponse.OK == null)
			{
				Log.Error("Error retrieving devices");
				yield break;
			}

			Lorvinix.DeviceServices.Client.Response.Registrations.GetForCurrentUser getForCurrentUserRegistrationsResponse;
			try
			{
				getForCurrentUserRegistrationsResponse = deviceServices.Registrations.GetForCurrentUser();
			}
			catch (WebServiceException exception)
			{
				ApplicationUtility.LogException(exception, "Error retrieving device registrations for current user");
				yield break;
			}
			if (getForCurrentUserRegistrationsResponse.OK == null)
			{
				Log.Error("Error retrieving registrations");
				yield break;
			}

			Lorvinix.DeviceServices.Client.Response.Applications.GetApplications getApplicationsResponse;
			try
			{
				getApplicationsResponse = deviceServices.Applications.GetApplications(true);
			}
			catch (WebServiceException exception)
			{
				ApplicationUtility.LogException(exception, "Error retrieving downloadable applications for current user");
				yield break;
			}
			if (getApplicationsResponse.OK == null)
			{
				Log.Error("Error retrieving downloadable applications");
				yield break;
			}

			// Null lists from the service become empty lists, so an account with nothing
			// registered yields empty collections rather than null.
			var deviceLoadables = getForCurrentUserDevicesResponse.OK.Devices.EmptyIfNull().ToList();
			List<RegistrationDto> registrationLoadables = getForCurrentUserRegistrationsResponse.OK.Registrations.EmptyIfNull().ToList();
			ReadOnlyCollection<string> applicationsList = getApplicationsResponse.OK.Applications.EmptyIfNull().ToReadOnlyCollection();

			// Registrations are built first because each device is loaded together with the full
			// registration list, and the same application list is given to every registration.
			var registrations = registrationLoadables
				.Select(dto => DeviceRegistrationInfo.LoadFromRegistrationDto(dto, applicationsList))
				.ToReadOnlyCollection();

			var devicesWithRegistration = deviceLoadables
				.Select(deviceDto => DeviceInfo.LoadFromDeviceDtoWithRegistrations(deviceDto, registrations))
				.ToReadOnlyCollection();

			// Property changes, the event and the callback all happen on the synchronization
			// context, not on the thread pool.
			yield return AsyncActions.SwitchToSyncContext;
			self.Devices = devicesWithRegistration;
			self.Registrations = registrations;
			self.DevicesUpdated.Raise(self);

			if (onRefreshFinished != null)
				onRefreshFinished();
		}

		private static IEnumerable<AsyncAction> CreateOrUpdateDeviceInfoWork(DeviceRegistrationClient self, WebServiceRequestSettings settings, string hardwareId, string model, string platform, string operatingSystem, string name, Action<string> onDeviceInfoCreatedOrUpdated)
		{
			DeviceServicesClient deviceServices = self.m_deviceServices ?? BuildDeviceServices(self, settings);
			yield return AsyncActions.SwitchToThreadPool;

			Lorvinix.DeviceServices.Client.Response.Devices.Create createResponse;
			try
			{	
				// The response may carry Created, OK, BadRequest or ServiceUnavailable, and the
				// branches after the context switch check them in that order of handling.
				createResponse = deviceServices.Devices.Create(
					new DeviceDto
					{
						HardwareId = hardwareId,
						Model = model,
						Name = name,
						OperatingSystem = operatingSystem,
						Platform = platform
					});
			}
			catch (WebServiceException exception)
			{
				ApplicationUtility.LogException(exception, "Exception thrown during CreateOrUpdateDeviceInfoWork");
				createResponse = null;
			}
			yield return AsyncActions.SwitchToSyncContext;

			// A thrown WebServiceException, a bad request or an unavailable service passes null
			// to the callback.
			if (createResponse == null)
				onDeviceInfoCreatedOrUpdated(null);
			else if (createResponse.BadRequest != null)
                LogDeviceRegistrationClientError("Bad request for creating new device info, ExceptionType: " + createResponse.BadRequest.ExceptionType + ", Message: " + createResponse.BadRequest.Message, onDeviceInfoCreatedOrUpdated);
			else if (createResponse.ServiceUnavailable != null)
                LogDeviceRegistrationClientError("Service unavailable while trying to create a new device info, ExceptionType: " + createResponse.ServiceUnavailable.ExceptionType + ", Message: " + createResponse.ServiceUnavailable.Message, onDeviceInfoCreatedOrUpdated);
			else
			{
				AsyncWorkItem refreshDeviceListWork;
				// Runs the refresh as a nested step without a callback, so the cached lists
				// include the new device before the caller hears of it.
				yield return AsyncActions.Execute(RefreshDevicesWork(self, settings, null), AsyncWorkOptions.None, out refreshDeviceListWork);
				// The finished work item is checked with Verify before the method goes on to the
				// callback.
				refreshDeviceListWork.Verify();
				// The nested refresh can stop early through yield break while still on the thread
				// pool, so the context is switched again before the callback.
				yield return AsyncActions.SwitchToSyncContext;
				// Created is preferred, and OK is used when Created is absent.
				DeviceDto createdDevice = createResponse.Created != null ? createResponse.Created : createResponse.OK;

                onDeviceInfoCreatedOrUpdated(createdDevice.Id);
			}
		}

		/// <summary>
		/// Follows the same flow as CreateOrUpdateDeviceInfoWork for a RegistrationDto tied to
		/// deviceId, and likewise refreshes the cached lists before it passes the new
		/// registration's id to fnWhenWorkDone.
		/// </summary>
		private static IEnumerable<AsyncAction> CreateOrUpdateDeviceRegistrationWork(DeviceRegistrationClient self, WebServiceRequestSettings settings, string deviceId, string applicationNameForRegistration, string applicationVersion, Action<string> fnWhenWorkDone)
		{
			DeviceServicesClient deviceServices = self.m_deviceServices ?? BuildDeviceServices(self, settings);
			yield return AsyncActions.SwitchToThreadPool;

			Lorvinix.DeviceServices.Client.Response.Registrations.Create createResponse;
			try
			{
				createResponse = deviceServices.Registrations.Create(
				new RegistrationDto
				{
					DeviceId = deviceId,
					Application = applicationNameForRegistration,
					ApplicationVersion = applicationVersion
				});
			}
			catch (WebServiceException exception)
			{
				ApplicationUtility.LogException(exception, "Exception thrown during CreateOrUpdateDeviceRegistrationWork");
				createResponse = null;
			}
			yield return AsyncActions.SwitchToSyncContext;

			// A thrown WebServiceException, a bad request, or a response with neither Created nor
			// OK passes null to the callback; any other response is treated as a success.
			if (createResponse == null)
				fnWhenWorkDone(null);
			else if (createResponse.BadRequest != null)
                LogDeviceRegistrationClientError("Bad request for creating new device registration, ExceptionType: " + createResponse.BadRequest.ExceptionType + ", Message: " + createResponse.BadRequest.Message, fnWhenWorkDone);
			else if (createResponse.Created == null && createResponse.OK == null)
                LogDeviceRegistrationClientError("Unexpected response while trying to create a new device registration", fnWhenWorkDone);
			else
			{
				AsyncWorkItem refreshDeviceListWork;
				yield return AsyncActions.Execute(RefreshDevicesWork(self, settings, null), AsyncWorkOptions.None, out refreshDeviceListWork);
				refreshDeviceListWork.Verify();
				yield return AsyncActions.SwitchToSyncContext;
				// Created is preferred, and OK is used when Created is absent; the branch above
				// guarantees that at least one of them is set.
				RegistrationDto createdRegistration = createResponse.Created != null ? createResponse.Created : createResponse.OK;

                fnWhenWorkDone(createdRegistration.Id);
			}
		}

        /// <summary>
        /// Logs at error level, then calls the callback with null, so onFinishLogging must not be
        /// null.
        /// </summary>
        private static void LogDeviceRegistrationClientError(string message, Action<string> onFinishLogging)
        {
            DeviceRegistrationClient.Log.Error(message);
            onFinishLogging(null);
        }
    }
}
