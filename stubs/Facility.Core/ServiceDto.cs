// Stand-in for Facility.Core's ServiceDto (the maker's package, not served): the base of every data transfer object.
using Facility.Core.Json;

namespace Facility.Core
{
	/// <summary>
	/// A data transfer object; its text form is its JSON.
	/// </summary>
	public abstract class ServiceDto
	{
		public override string ToString() => ServiceJsonUtility.ToJson(this);
	}

	/// <summary>
	/// A data transfer object that can be compared with another of its type.
	/// </summary>
	public abstract class ServiceDto<T> : ServiceDto
		where T : ServiceDto<T>
	{
		/// <summary>
		/// True when every field of the other object holds an equivalent value.
		/// </summary>
		public abstract bool IsEquivalentTo(T other);
	}
}
