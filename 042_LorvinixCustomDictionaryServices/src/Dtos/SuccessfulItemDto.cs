/*
 * Reports one item accepted in an upload, with the 64-bit version and epoch the result assigns.
 */
using System;

namespace Lorvinix.CustomDictionaryServices.Client.Dtos
{
    public sealed class SuccessfulItemDto
    {
        public string Id { get; set; }

        public Int64 Version { get; set; }

        public int Epoch { get; set; }
    }
}
