// Stand-in for Facility.Core's ServiceDataUtility (the maker's package, not served): the equivalence of the values
// that data transfer objects hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facility.Core
{
	/// <summary>
	/// Compares DTOs, lists, dictionaries, results and JSON by value.
	/// </summary>
	public static class ServiceDataUtility
	{
		public static bool AreEquivalentDtos<T>(T first, T second)
			where T : ServiceDto<T>
		{
			return first == second || (first != null && first.IsEquivalentTo(second));
		}

		public static bool AreEquivalentArrays<T>(IReadOnlyList<T> first, IReadOnlyList<T> second, Func<T, T, bool> areEquivalent)
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.Count == second.Count && first.Zip(second, areEquivalent).All(x => x);
		}

		/// <summary>
		/// Compares field values of any kind: DTOs, results, JSON, lists and dictionaries of them, and plain values.
		/// </summary>
		public static bool AreEquivalentFieldValues<T>(T first, T second) => AreEquivalentObjects(first, second);

		static bool AreEquivalentObjects(object first, object second)
		{
			if (first == null || second == null)
				return first == null && second == null;
			if (ReferenceEquals(first, second))
				return true;

			switch (first)
			{
			case ServiceDto dto:
				var isEquivalentTo = dto.GetType().GetMethod("IsEquivalentTo", new[] { dto.GetType() });
				return second.GetType() == dto.GetType() && (bool) isEquivalentTo.Invoke(dto, new[] { second });
			case ServiceResult result:
				var other = second as ServiceResult;
				if (other == null || result.IsSuccess != other.IsSuccess)
					return false;
				if (result.IsFailure)
					return AreEquivalentDtos(result.Error, other.Error);
				var value = result.GetType().GetProperty("Value");
				return value == null || AreEquivalentObjects(value.GetValue(result), value.GetValue(other));
			case JToken token:
				return second is JToken otherToken && JToken.DeepEquals(token, otherToken);
			case IDictionary dictionary:
				var otherDictionary = second as IDictionary;
				return otherDictionary != null && dictionary.Count == otherDictionary.Count &&
					dictionary.Keys.Cast<object>().All(key => otherDictionary.Contains(key) && AreEquivalentObjects(dictionary[key], otherDictionary[key]));
			case string text:
				return text.Equals(second);
			case IEnumerable list:
				var otherList = second as IEnumerable;
				return otherList != null && list.Cast<object>().Count() == otherList.Cast<object>().Count() &&
					list.Cast<object>().Zip(otherList.Cast<object>(), AreEquivalentObjects).All(x => x);
			default:
				return first.Equals(second);
			}
		}
	}
}
