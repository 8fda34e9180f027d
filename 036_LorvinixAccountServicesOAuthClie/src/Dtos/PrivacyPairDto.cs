/*
 * Pairs a value of any type with a privacy string and optional integer overrides. The implicit
 * conversion wraps a bare value and leaves Privacy and PrivacyOverrides null, so pair-typed fields
 * in UserDto can be assigned plain values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
    public sealed class PrivacyPairDto<T>
    {
        public PrivacyPairDto() { }

        public PrivacyPairDto(T value)
        { 
            this.Value = value;
        }

        public PrivacyPairDto(T value, string privacy)
            : this(value, privacy, null)
        {
        }

        public PrivacyPairDto(T value, string privacy, IEnumerable<int> privacyOverrides)
        {
            this.Value = value;
            this.Privacy = privacy;
            // ToList takes a snapshot, so later changes to the caller's sequence don't show
            // through; a null argument stays null.
            this.PrivacyOverrides = privacyOverrides == null ? null : new ReadOnlyCollection<int>(privacyOverrides.ToList());
        }

        public static implicit operator PrivacyPairDto<T>(T value)
        {
            return new PrivacyPairDto<T>(value);
        }

        public T Value { get; set; }
        public string Privacy { get; set; }
        public ReadOnlyCollection<int> PrivacyOverrides { get; set; }
    }
}
