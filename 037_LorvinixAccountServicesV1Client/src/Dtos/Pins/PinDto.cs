using System;

namespace Lorvinix.AccountServices.V1.Client.Dtos.Pins
{
    /// <summary>
    /// An item pinned by an account; Kind holds a PinKind value.
    /// </summary>
    public class PinDto
    {
        public int? AccountId { get; set; }
        public string Kind { get; set; }
        public int? ItemId { get; set; }
        public DateTime? DateCreated { get; set; }
    }
}
