/*
 * Holds one end of a text range as a managed copy of an unmanaged LorvinixTextRangeEndPoint.
 * Values are copied in from a pointer and written back into caller-supplied memory.
 */
using Sytato.DataTypes;
using Sytato.DigitalLibrary;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Lorvinix
{
	internal struct LorvinixResourceTextRangeEndpoint
	{
		internal uint TotalCharacterOffset;
		internal uint Article;
		internal uint Offset;

		public unsafe LorvinixResourceTextRangeEndpoint( LorvinixTextRangeEndPoint* endpoint )
		{
			// Copy the values, don't hold onto the pointer
			TotalCharacterOffset = (uint) endpoint->TotalCharOffset;
			Article = (uint) endpoint->nArticle;
			Offset = (uint) endpoint->nOffset;
		}

		public int CompareTo( LorvinixResourceTextRangeEndpoint other )
		{
			// Only the total character offset sets the order, and article and offset are ignored.
			return (int)(TotalCharacterOffset - other.TotalCharacterOffset);
		}

		/// <summary>
		/// The caller owns the memory at d. It is filled and the same pointer is returned so the
		/// call can be used inline.
		/// </summary>
		public unsafe LorvinixTextRangeEndPoint* ToUnmanaged( LorvinixTextRangeEndPoint* d )
		{
			Module1.ConstructEndPoint( d, TotalCharacterOffset, Article, Offset );
			return d;
		}
	}

}
