/*
 * A text range given by id, version, offset and length, with a check that all four are set and
 * that the numbers are not negative.
 */
using Sytato.Utility;
using Sytato.Utility.Json;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public sealed class UniversalTextRangeDto : IHasEquivalence<UniversalTextRangeDto>
	{
		public string Id { get; set; }
		public string Version { get; set; }
		public int? Offset { get; set; }
		public int? Length { get; set; }

		/// <summary>
		/// The checks run in order and the first failure throws, so an Offset of -1 gives "Offset
		/// must not be negative."; a zero offset and a zero length pass.
		/// </summary>
		public void Validate()
		{
			if(Id == null)
				throw new SyncItemException("Id must not be null.");
			if(Version == null)
				throw new SyncItemException("Version must not be null.");
			if(Offset == null)
				throw new SyncItemException("Offset must not be null.");
			if(Offset < 0)
				throw new SyncItemException("Offset must not be negative.");
			if(Length == null)
				throw new SyncItemException("Length must not be null.");
			if(Length < 0)
				throw new SyncItemException("Length must not be negative.");
		}

		public bool IsEquivalentTo(UniversalTextRangeDto other)
		{
			return other != null && other.Id == Id && other.Version == Version && other.Offset == Offset && other.Length == Length;
		}

		/// <summary>
		/// All fields are strings or nullable ints, so a member-wise copy is independent of the
		/// original.
		/// </summary>
		public UniversalTextRangeDto Clone()
		{
			return new UniversalTextRangeDto
			{
				Id = Id,
				Version = Version,
				Offset = Offset,
				Length = Length
			};
		}
	}
}
