using System;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// A web resource a guide can query: its query type, name, URL template and XSLT, title, description and credentials
    /// (SectionsUtility.CreateWebSections makes a section of each).
    /// </summary>
    public sealed class WebResource
    {
        public WebResourceQueryType QueryType { get; set; }

        public string Name { get; set; }

        public string UrlTemplate { get; set; }

        public Uri XsltUri { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
