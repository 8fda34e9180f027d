/*
 * Web link metadata item: a title and its target as a Uri.
 */
using System;

using Sytato.Utility.Json;


namespace AccountServices.Models.Metadata
{
    public sealed class WebLinkDto
    {
        public String Title { get; set; }
        public Uri Uri { get; set; }
    }
}
