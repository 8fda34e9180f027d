/*
 * Discography metadata item; unlike Books, its albums are a string sequence.
 */
using System.Collections.Generic;

namespace AccountServices.Models.Metadata
{
    public sealed class DiscographyDto
    {
        public IEnumerable<string> Albums { get; set; }
    }
}
