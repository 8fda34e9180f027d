using System;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>A range of acceptable distance values between query terms.</summary>
    public readonly struct ProximityDistance : IEquatable<ProximityDistance>
    {
        /// <summary>The type of distance this range represents, whether by character count or by word count.</summary>
        public ProximityUnit Unit { get; }

        /// <summary>The minimum value the distance can be and still match.</summary>
        public int Minimum { get; }

        /// <summary>The maximum value the distance can be and still match.</summary>
        public int Maximum { get; }

        /// <summary>Constructs a new ProximityDistance with the specified unit and range of valid distances.</summary>
        ///
        /// <param name="unit"> Indicates what kind of distance to associate with this range, distance by
        ///  characters or by words. </param>
        /// <param name="nMinimum"> Minimum distance, not negative, measured by `unit` symbols. </param>
        /// <param name="nMaximum"> Maximum distance, not less than the minimum, measured by `unit` symbols. </param>
        public ProximityDistance(ProximityUnit unit, int nMinimum, int nMaximum)
        {
            // Only Character, Word and Articles pass, so an integer cast to an undefined unit is rejected.
            // default(ProximityDistance) skips these checks and leaves Unit at its zero value with
            // both bounds 0.
            if (unit != ProximityUnit.Character && unit != ProximityUnit.Word && unit != ProximityUnit.Articles)
            {
                throw new ArgumentOutOfRangeException(nameof(unit));
            }

            if (nMinimum < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(nMinimum));
            }

            // Equal bounds are allowed and match one exact distance, for example (Word, 2, 2).
            if (nMaximum < nMinimum)
            {
                throw new ArgumentOutOfRangeException(nameof(nMaximum));
            }

            Unit = unit;
            Minimum = nMinimum;
            Maximum = nMaximum;
        }

        public override bool Equals(object obj)
        {
            return obj is ProximityDistance && Equals((ProximityDistance)obj);
        }

        public bool Equals(ProximityDistance other)
        {
            // Unit takes part in equality, so the same bounds in characters and in words are not
            // equal.
            return this.Unit == other.Unit && this.Minimum == other.Minimum && this.Maximum == other.Maximum;
        }

        public static bool operator ==(ProximityDistance left, ProximityDistance right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ProximityDistance left, ProximityDistance right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            // Hashes the same three values Equals compares, so equal distances hash equally.
            return HashCodeUtility.CombineHashCodes((int)Unit, Minimum, Maximum);
        }
    }
}
