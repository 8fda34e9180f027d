// Stand-in for the maker's device services, as Lorvinix.DeviceServices.Client calls them: each user's devices and the
// registrations of applications on them (the Authorization header names the user), and the applications that
// AddApplication was given (a test or the host's owner adds them).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServiceStandIns
{
	/// <summary>
	/// GET devices and GET registrations answer the user's; POST devices creates a device (201) or updates the user's
	/// device of the same hardware id (200); POST registrations does the same for an application on one of the user's
	/// devices; GET applications?downloadable answers the application names. A device without a hardware id, or a
	/// registration without an application or on an unknown device, is 400 {"exceptionType", "message"}.
	/// </summary>
	public sealed class DeviceServicesHandler : ServiceHandler
	{
		public void AddApplication(string name, bool downloadable)
		{
			lock (m_applications)
				m_applications.Add(Tuple.Create(name, downloadable));
		}

		protected override ServiceReply Handle(ServiceRequest request)
		{
			string route = request.Method + " " + request.Path.Trim('/');
			string user = request.Headers["Authorization"] ?? "";
			lock (m_applications)
			{
				var devices = GetList(m_devices, user);
				var registrations = GetList(m_registrations, user);
				switch (route)
				{
				case "GET devices":
					return new ServiceReply(200, new JObject { ["devices"] = new JArray(devices) });
				case "GET registrations":
					return new ServiceReply(200, new JObject { ["registrations"] = new JArray(registrations) });
				case "GET applications":
					bool downloadableOnly = string.Equals(request.Query["downloadable"], "true", StringComparison.OrdinalIgnoreCase);
					return new ServiceReply(200, new JObject { ["applications"] = new JArray(m_applications.Where(x => x.Item2 || !downloadableOnly).Select(x => x.Item1)) });
				case "POST devices":
					var device = (JObject) request.Json;
					if (string.IsNullOrEmpty((string) device?["hardwareId"]))
						return BadRequest("The device has no hardware id.");
					return Store(devices, device, x => (string) x["hardwareId"] == (string) device["hardwareId"]);
				case "POST registrations":
					var registration = (JObject) request.Json;
					if (string.IsNullOrEmpty((string) registration?["application"]))
						return BadRequest("The registration has no application.");
					if (!devices.Any(x => (string) x["id"] == (string) registration["deviceId"]))
						return BadRequest("The user has no device '" + registration["deviceId"] + "'.");
					return Store(registrations, registration, x => (string) x["deviceId"] == (string) registration["deviceId"] && (string) x["application"] == (string) registration["application"]);
				default:
					return null;
				}
			}
		}

		/// <summary>
		/// Updates the stored object that matches (200) or adds the object with a new id (201); answers the stored object.
		/// </summary>
		private static ServiceReply Store(List<JObject> stored, JObject value, Func<JObject, bool> matches)
		{
			var existing = stored.FirstOrDefault(matches);
			if (existing != null)
			{
				foreach (var property in value.Properties().Where(x => x.Name != "id"))
					existing[property.Name] = property.Value;
				return new ServiceReply(200, existing.DeepClone());
			}
			value["id"] = Guid.NewGuid().ToString("N");
			stored.Add(value);
			return new ServiceReply(201, value.DeepClone());
		}

		private static ServiceReply BadRequest(string message) =>
			new ServiceReply(400, new JObject { ["exceptionType"] = "ArgumentException", ["message"] = message });

		private static List<JObject> GetList(Dictionary<string, List<JObject>> lists, string user)
		{
			if (!lists.TryGetValue(user, out var list))
				lists.Add(user, list = new List<JObject>());
			return list;
		}

		private readonly List<Tuple<string, bool>> m_applications = new List<Tuple<string, bool>>();
		private readonly Dictionary<string, List<JObject>> m_devices = new Dictionary<string, List<JObject>>();
		private readonly Dictionary<string, List<JObject>> m_registrations = new Dictionary<string, List<JObject>>();
	}
}
