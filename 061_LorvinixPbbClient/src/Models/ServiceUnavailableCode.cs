/*
 * Normalizes a service-unavailable code to one of three known strings, ignoring case.
 */
using System;
using System.Linq;

namespace Lorvinix.Pbb.Client.Models
{
	public static class ServiceUnavailableCode
	{
		public static readonly string Busy = "busy";
		public static readonly string Maintanence = "maintenance";
		public static readonly string Unspecified = "unspecified";

		/// <summary>
		/// Null or unknown input yields Unspecified, and a match returns the stored constant, so
		/// "BUSY" gives "busy".
		/// </summary>
		public static string GetCleanCode(string code)
		{
			return s_allCodes
					.FirstOrDefault(x => x.Equals(code, StringComparison.InvariantCultureIgnoreCase))
				?? Unspecified;
		}

		private static readonly string[] s_allCodes = new string[]
		{
			Busy,
			Maintanence,
			Unspecified,
		};
	}
}
