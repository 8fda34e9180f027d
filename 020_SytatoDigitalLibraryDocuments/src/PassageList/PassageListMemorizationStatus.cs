using System;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.MemorizationUtility;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
	/// <summary>
	/// How far one verse (or other reference) of a passage list has been memorized.
	/// </summary>
	public sealed class PassageListMemorizationStatus : IMemorizationItem
	{
		public PassageListMemorizationStatus(DataTypeReference item)
		{
			Item = item ?? throw new ArgumentNullException(nameof(item));
			ModifiedDate = DateTimeOffset.Now;
		}

		public DataTypeReference Item { get; }

		public int LearningStatus { get; set; }

		public DateTimeOffset ModifiedDate { get; set; }
	}
}
