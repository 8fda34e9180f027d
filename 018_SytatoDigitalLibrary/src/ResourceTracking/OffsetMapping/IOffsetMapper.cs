/*
 * Maps a section given as a pair of int offsets to another pair.
 */
using System;

namespace Sytato.DigitalLibrary.ResourceTracking.OffsetMapping
{
	public interface IOffsetMapper
	{
		Tuple< int, int > MapSection(Tuple< int, int > sectionOffsets);
	}
}
