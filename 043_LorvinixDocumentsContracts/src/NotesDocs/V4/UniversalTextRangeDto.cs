/*
 * Describes a span of text by an Id, a Version and a nullable Offset and Length, with checks,
 * value comparison and copying. Validate is the only member that rejects a partly filled instance;
 * the others accept any state.
 */
using System;
using Sytato.Utility;
using Newtonsoft.Json;
using Sytato.Utility.Json.Converters;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
    public sealed class UniversalTextRangeDto : IHasEquivalence<UniversalTextRangeDto>
    {
        public string Id { get; set; }
        public string Version { get; set; }

        public int? Offset { get; set; }
        public int? Length { get; set; }

        /// <summary>
        /// Checks run in a fixed order and the first failure throws a SyncItemException; Offset -1
        /// with Length null reports the negative offset. Zero is accepted for both Offset and
        /// Length.
        /// </summary>
        public void Validate()
        {
            if (Id == null)
            {
                throw new SyncItemException("Id must not be null.");
            }

            if (Version == null)
            {
                throw new SyncItemException("Version must not be null.");
            }

            if (Offset == null)
            {
                throw new SyncItemException("Offset must not be null.");
            }

            if (Offset < 0)
            {
                throw new SyncItemException("Offset must not be negative.");
            }

            if (Length == null)
            {
                throw new SyncItemException("Length must not be null.");
            }

            if (Length < 0)
            {
                throw new SyncItemException("Length must not be negative.");
            }
        }

        /// <summary>
        /// Compares all four members by value, so two unvalidated instances with null Offsets are
        /// equivalent.
        /// </summary>
        public bool IsEquivalentTo(UniversalTextRangeDto other)
        {
            return other != null && other.Id == Id && other.Version == Version && other.Offset == Offset &&
                   other.Length == Length;
        }

        public UniversalTextRangeDto Clone()
        {
            return new UniversalTextRangeDto { Id = Id, Version = Version, Offset = Offset, Length = Length };
        }
    }
}
