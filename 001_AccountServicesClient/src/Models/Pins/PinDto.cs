using System;

namespace AccountServices.Models.Pins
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
