/*
 * Pairs a resource id with its device registration infos, which are kept as a read-only list built
 * from the sequence passed in.
 */
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public sealed class ResourceRegistrationInfos
	{
		public ResourceRegistrationInfos(string resourceId, IEnumerable<DeviceRegistrationInfo> registrationInfos)
		{
			ResourceId = resourceId;
			RegistrationInfos = registrationInfos.AsReadOnlyList();
		}

		public string ResourceId { get; }

		public IReadOnlyList<DeviceRegistrationInfo> RegistrationInfos { get; }
	}
}
