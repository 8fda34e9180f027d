// Stand-in for Facility.Core's ServiceErrorDto (the maker's package, not served): the error of a failed service call.
namespace Facility.Core
{
	/// <summary>
	/// An error: a code such as "NotFound", a message and the error it wraps.
	/// </summary>
	public sealed class ServiceErrorDto : ServiceDto<ServiceErrorDto>
	{
		public ServiceErrorDto()
		{
		}

		public ServiceErrorDto(string code, string message = null)
		{
			Code = code;
			Message = message;
		}

		public string Code { get; set; }

		public string Message { get; set; }

		public ServiceErrorDto InnerError { get; set; }

		public override bool IsEquivalentTo(ServiceErrorDto other)
		{
			return other != null && Code == other.Code && Message == other.Message && ServiceDataUtility.AreEquivalentDtos(InnerError, other.InnerError);
		}
	}
}
