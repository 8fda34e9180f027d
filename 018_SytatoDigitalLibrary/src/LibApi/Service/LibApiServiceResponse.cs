/*
 * Abstract base that adds LibApi status fields to a utility web-service response type.
 */
namespace Sytato.DigitalLibrary.LibApi.Service
{
    abstract class LibApiServiceResponse : Sytato.Utility.Json.Web.LorvinixAuthenticationWebServiceResponse
    {
        /// <summary>
        /// This status is text, while the other three are flags.
        /// </summary>
        public string BadRequest { get; set; }

        public bool Forbidden { get; set; }

        public bool NotFound { get; set; }

        public bool ServiceUnavailable { get; set; }
    }
}
