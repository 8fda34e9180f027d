/*
 * Declares the typed results that ReadingPlansClient's calls return. Most classes pair a payload
 * property named after a success status with booleans named after other outcomes such as NotFound
 * or NotModified.
 */
using Sytato.Utility.Json.Web;
using Lorvinix.Documents.ReadingPlans.Contracts;

namespace Lorvinix.Documents.ReadingPlans.Client
{
	public partial class ReadingPlansClient
	{
		public class GetReadingPlansResponse : LorvinixAuthenticationWebServiceResponse
		{
			public GetReadingPlansResultDto OK { get; set; }

			public bool NotModified { get; set; }
		}

		public class GetReadingPlanResponse : LorvinixAuthenticationWebServiceResponse
		{
			public ReadingPlanDto OK { get; set; }

			public bool NotModified { get; set; }

			public bool NotFound { get; set; }
		}

		/// <summary>
		/// Returned by both GetReadingPlanStatusSummary and GetReadingPlanUserStatuses. Unlike its
		/// siblings it is sealed and can flag BadRequest.
		/// </summary>
		public sealed class GetReadingPlanSessionsBehindResponse : LorvinixAuthenticationWebServiceResponse
		{
			public ReadingPlanStatusSummaryDto OK { get; set; }

			public bool NotFound { get; set; }

			public bool BadRequest { get; set; }
		}

		public class GetReadingPlanSessionsResponse : LorvinixAuthenticationWebServiceResponse
		{
			public ReadingPlanSessionsDto OK { get; set; }

			public bool NotFound { get; set; }

			public bool NotModified { get; set; }
		}

		public class CreateReadingPlanResponse : LorvinixAuthenticationWebServiceResponse
		{
			/// <summary>
			/// The create call's payload sits under Created instead of OK.
			/// </summary>
			public CreateReadingPlanResultDto Created { get; set; }

			public bool BadRequest { get; set; }

			public bool NotImplemented { get; set; }
		}

		/// <summary>
		/// This class and the next three have no payload, so a write call's result is read only
		/// from NoContent.
		/// </summary>
		public class DeleteReadingPlanResponse : LorvinixAuthenticationWebServiceResponse
		{
			public bool NoContent { get; set; }
		}

		public class ChangeResourceToReadResponse : LorvinixAuthenticationWebServiceResponse
		{
			public bool NoContent { get; set; }
		}

		public class MarkSessionResponse : LorvinixAuthenticationWebServiceResponse
		{
			public bool NoContent { get; set; }
		}

		public class CatchUpResponse : LorvinixAuthenticationWebServiceResponse
		{
			public bool NoContent { get; set; }
		}

		public class GetScheduleResponse : LorvinixAuthenticationWebServiceResponse
		{
			public ReadingPlanScheduleDto OK { get; set; }

			public bool NotFound { get; set; }
		}

		/// <summary>
		/// Unlike every other class here, the two template responses do not derive from
		/// LorvinixAuthenticationWebServiceResponse.
		/// </summary>
		public class GetReadingPlanTemplatesResponse
		{
			public ReadingPlanTemplateCollectionDto OK { get; set; }

			public bool NotModified { get; set; }
		}

		public class GetReadingPlanTemplateResponse
		{
			public ReadingPlanTemplateDto OK { get; set; }

			public bool NotModified { get; set; }
		}
	}
}
