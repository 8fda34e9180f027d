/*
 * Article-hit response: OK holds the ArticleHitsDto payload beside the inherited status fields.
 */
using Sytato.DigitalLibrary.LibApi.Models;

namespace Sytato.DigitalLibrary.LibApi.Service
{
    sealed class ArticleHitsResponse : LibApiServiceResponse
    {
        public ArticleHitsDto OK { get; set; }
    }
}
