/*
 * Organization metadata item: a name, a role string and a link as a Uri.
 */
using System;

namespace AccountServices.Models.Metadata
{
    public sealed class OrganizationDto
    {
        public string Name { get; set; }
        public string Role { get; set; }
        public Uri Uri { get; set; }
    }
}
