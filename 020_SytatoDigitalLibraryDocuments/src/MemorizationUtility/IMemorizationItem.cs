/*
 * Holds the learning status and the last-change time that a memorization algorithm reads and
 * writes.
 */
using System;

namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public interface IMemorizationItem
	{
		int LearningStatus
		{
			get;
			set;
		}

		DateTimeOffset ModifiedDate
		{
			get;
			set;
		}
	}
}
