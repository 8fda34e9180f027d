using System.Collections.ObjectModel;
using Lorvinix.Sync.V3.Responses;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// The answer of a V3 sync service, in the form the sync engine reads: a derived class adds the success
	/// value; when it is null, one of these error values tells what went wrong.
	/// </summary>
	public abstract class DocumentResponse
	{
		public BadRequestResponse BadRequestResponse { get; set; }

		public NotAcceptableResponse NotAcceptableResponse { get; set; }

		public bool NotFound { get; set; }

		public UnavailableResponse UnavailableResponse { get; set; }
	}

	/// <summary>
	/// The request was refused (400); <see cref="Code"/> tells why (e.g. "wrongServerId").
	/// </summary>
	public sealed class BadRequestResponse
	{
		public string Code { get; set; }

		public string Message { get; set; }
	}

	/// <summary>
	/// The service can't answer in the content type asked for (406).
	/// </summary>
	public sealed class NotAcceptableResponse
	{
		public ReadOnlyCollection<string> AcceptableTypes { get; set; }
	}

	/// <summary>
	/// The service is busy or down (503).
	/// </summary>
	public sealed class UnavailableResponse
	{
		public string Code { get; set; }
	}

	public sealed class SyncItemResponse : DocumentResponse
	{
		public SyncItem OK { get; set; }
	}

	public sealed class ServerIdResponse : DocumentResponse
	{
		public ServerIdInfo OK { get; set; }
	}

	public sealed class UploadItemsResponse : DocumentResponse
	{
		public UploadInfo Accepted { get; set; }

		public bool RequestEntityTooLarge { get; set; }
	}

	public sealed class LatestItemsResponse : DocumentResponse
	{
		public LatestItems OK { get; set; }
	}

	/// <summary>
	/// An accepted upload; its results come with a later download.
	/// </summary>
	public sealed class UploadInfo
	{
		public string UploadId { get; set; }
	}
}
