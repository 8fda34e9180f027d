/*
 * Converts between the service's code strings and InterlinearDocumentResponseCode values, one
 * direction per Map overload, using a fixed table and its inverse.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.InterlinearDocumentServices.Client
{
	internal static class InterlinearDocumentResponseCodeMapper
	{
		private static readonly ReadOnlyDictionary<string, InterlinearDocumentResponseCode> s_mappings =
			new Dictionary<string, InterlinearDocumentResponseCode>
			{
				{ "maintenance", InterlinearDocumentResponseCode.Maintenance },
				{ "busy", InterlinearDocumentResponseCode.Busy },
				{ "wrongServerId", InterlinearDocumentResponseCode.WrongServer },
				{ "invalidLineKind", InterlinearDocumentResponseCode.InvalidLineKind },
				{ "other", InterlinearDocumentResponseCode.Other },
			}.AsReadOnly();

		/// <summary>
		/// Built from s_mappings, so that field must stay declared above this one; ToDictionary
		/// throws on a repeated key, so each enum value may appear only once in s_mappings.
		/// </summary>
		private static readonly ReadOnlyDictionary<InterlinearDocumentResponseCode, string> s_reverseMappings =
			s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();

		public static InterlinearDocumentResponseCode Map(string code)
		{
			// Dictionary lookups throw on a null key, so null becomes "", which is not in the
			// table and falls back to the default.
			return s_mappings.GetValueOrDefault(code ?? "");
		}

		public static string Map(InterlinearDocumentResponseCode code)
		{
			return s_reverseMappings.GetValueOrDefault(code);
		}
	}
}
