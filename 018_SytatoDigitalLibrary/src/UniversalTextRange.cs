/*
 * Represents an immutable text range by Id, Version, start Offset and Length, and can write it to
 * and read it back from a parameters-dictionary string. Equality and hashing compare all four
 * values. Intersect, Intersects and Minus treat a range as covering Offset up to but not including
 * Offset + Length, and relate two ranges only when they share both Id and Version; Intersects and
 * Minus both build on Intersect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility.Invariant;
using Sytato.Globalization;
using Sytato.DataTypes;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    public sealed class UniversalTextRange : IEquatable<UniversalTextRange>
    {
        private readonly string m_id;
        private readonly string m_version;
        private readonly int m_offset;
        private readonly int m_length;

        /// <summary>
        /// Reads the four keys SaveToString writes; Offset and Length stay zero if their callbacks
        /// do not run, while Id or Version left null makes the constructor throw
        /// ArgumentNullException.
        /// </summary>
        public static UniversalTextRange CreateFromString(String paramsDictionaryString)
        {
            if (paramsDictionaryString == null) throw new ArgumentNullException("paramsDictionaryString");

            string identifier = null;
            string version = null;
            int offset = 0;
            int length = 0;

            var dictionary = new ParametersDictionary(paramsDictionaryString);
            dictionary.WithValue("Id", x => identifier = x);
            dictionary.WithValue("Version", x => version = x);
            dictionary.WithValue("Offset", x => offset = InvariantConvert.ParseInt32(x));
            dictionary.WithValue("Length", x => length = InvariantConvert.ParseInt32(x));

            return new UniversalTextRange(identifier, version, offset, length);
        }

        public UniversalTextRange([NotNull] string id, [NotNull] string version, int offset, int length)
        {
            if (id == null) throw new ArgumentNullException("id");
            if (version == null) throw new ArgumentNullException("version");

            m_id = id;
            m_version = version;
            m_offset = offset;
            m_length = length;
        }

        [NotNull]
        public string Id
        {
            get { return m_id; }
        }

        [NotNull]
        public string Version
        {
            get { return m_version; }
        }

        public int Offset
        {
            get { return m_offset; }
        }

        public int Length
        {
            get { return m_length; }
        }

        /// <summary>
        /// Writes the numbers in invariant culture so CreateFromString parses them the same way on
        /// any machine.
        /// </summary>
        public string SaveToString()
        {
            var dictionary = new ParametersDictionaryBuilder();

            dictionary.Add("Id", this.Id);
            dictionary.Add("Version", this.Version);
            dictionary.Add("Offset", this.Offset.ToInvariantString());
            dictionary.Add("Length", this.Length.ToInvariantString());

            return dictionary.ToParametersDictionary().ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UniversalTextRange);
        }

        public bool Equals(UniversalTextRange other)
        {
            return
                other != null &&
                m_id == other.m_id &&
                m_version == other.m_version &&
                m_offset == other.m_offset &&
                m_length == other.m_length;
        }

        /// <summary>
        /// Hashes the same four fields Equals compares; the constructor keeps Id and Version
        /// non-null, so their GetHashCode calls cannot fail.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                m_id.GetHashCode(),
                m_version.GetHashCode(),
                m_offset,
                m_length);
        }

        public static bool operator ==(UniversalTextRange left, UniversalTextRange right)
        {
            return ObjectImpl.OperatorEquality<UniversalTextRange>(left, right);
        }

        public static bool operator !=(UniversalTextRange left, UniversalTextRange right)
        {
            return ObjectImpl.OperatorInequality<UniversalTextRange>(left, right);
        }

        public bool Intersects(UniversalTextRange textRange)
        {
            return Intersect(textRange) != null;
        }

        /// <summary>
        /// Returns null for a null argument, a different Id or Version, or ranges that do not
        /// overlap.
        /// </summary>
        public UniversalTextRange Intersect(UniversalTextRange textRange)
        {
            if (textRange == null ||
                textRange.Id != Id ||
                textRange.Version != Version)
            {
                return null;
            }

            int rangeStart = Math.Max(textRange.Offset, Offset);
            // The smaller end minus the larger start; for Offset 10 Length 10 against Offset 15
            // Length 10, start is 15 and length is min(25, 20) - 15 = 5.
            int rangeLength = Math.Min(textRange.Offset + textRange.Length, Offset + Length) - rangeStart;

            // Ranges that only touch, such as Offset 0 Length 5 and Offset 5 Length 5, give length
            // 0 and so no intersection.
            if (rangeLength > 0)
            {
                return new UniversalTextRange(Id, Version, rangeStart, rangeLength);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the parts of this range not covered by textRange, at most two pieces; for Offset
        /// 0 Length 10 minus Offset 3 Length 4 the result is (0, 3) and (7, 3), and a fully
        /// covering textRange gives an empty collection.
        /// </summary>
        public ReadOnlyCollection<UniversalTextRange> Minus(UniversalTextRange textRange)
        {
            if (textRange == null || !Intersects(textRange))
            {
                // Nothing to remove, so the range is returned whole in a one-element collection.
                return new ReadOnlyCollection<UniversalTextRange>(new[] { this });
            }

            var answer = new List<UniversalTextRange>();

            // The left piece exists only when textRange starts strictly inside this range.
            if (textRange.Offset > Offset &&
                textRange.Offset < Offset + Length)
            {
                answer.Add(new UniversalTextRange(Id, Version, Offset, textRange.Offset - Offset));
            }

            // The right piece exists only when textRange ends before this range ends, and it runs
            // from that end to this range's end.
            if (textRange.Offset + textRange.Length < Offset + Length)
            {
                answer.Add(new UniversalTextRange(Id, Version, textRange.Offset + textRange.Length, (Offset + Length) - (textRange.Offset + textRange.Length)));
            }

            return answer.ToReadOnlyCollection();
        }
    }
}
