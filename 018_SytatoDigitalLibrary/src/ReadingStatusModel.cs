using System;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Immutable model representing the current reading status for a particular resource (e.g. Reading, Finished, Unread, New).
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ReadingStatusModel
	{
		public ReadingStatusModel(double? percentageRead, DateTime purchaseDate, Action<NewReadingProgressValue>? setReadingProgress = null)
			: this(percentageRead, purchaseDate, OurResources.ReadingStatusPercentReadFormat, setReadingProgress)
		{
		}

		public ReadingStatusModel(double? percentageRead, DateTime purchaseDate, string displayStringFormat, Action<NewReadingProgressValue>? setReadingProgress = null)
		{
			m_percentageRead = percentageRead;
			m_purchaseDate = purchaseDate;
			m_readingStatus = GetReadingStatus(percentageRead, purchaseDate);
			m_displayStringFormat = displayStringFormat;
			m_setReadingProgress = setReadingProgress;
		}

		/// <summary>
		/// A positive percentage always wins over the purchase date. A null or zero percentage
		/// falls back to the 30-day window, so a book bought 10 days ago is New and one bought 40
		/// days ago is Unread.
		/// </summary>
		private static ReadingProgressStatus GetReadingStatus(double? percentageRead, DateTime purchaseDate)
		{
			if (percentageRead != null && percentageRead.Value > 0)
            {
                // Strictly greater: exactly 0.96 counts as Reading, 0.961 as Finished.
                if (percentageRead.Value > ReadingStatusModel.PercentReadToBeConsideredFinished)
                {
                    return ReadingProgressStatus.Finished;
                }
                else
                {
                    return ReadingProgressStatus.Reading;
                }
            }
			else if (DateTime.UtcNow - purchaseDate < MaxTimeSpanToBeConsiderednew)
				return ReadingProgressStatus.New;
			else
				return ReadingProgressStatus.Unread;
		}

		public ReadingProgressStatus ReadingProgressStatus => m_readingStatus;

		/// <summary>
		/// The percentage of a resource (e.g. e-book) that the user has read. Ranges from 0.0 to 1.0.
		/// Null if read status is unknown.
		/// </summary>
		public double? PercentageRead => m_percentageRead;

		public DateTime PurchaseDate => m_purchaseDate;

		public static readonly double PercentReadToBeConsideredFinished = .96;  // .96 should allow for additional content such as cover pages that readers can't totally read to be counted as finished

		// We need an internet connection to retrieve the real percent read for a resource and the values returned can also be inaccurate. 
		// That's why we have to assume a certain amount of resources will be mislabeled as read when they shouldn't be. To compensate we give resources a recency period. 
		// 30 days is pretty much just recently received and it gives users time to get the real percent read on resources when they get an internet connection.
		public static readonly TimeSpan MaxTimeSpanToBeConsiderednew = TimeSpan.FromDays(30); 

		/// <summary>
		/// Ignores the percentage read, so this can be true while ReadingProgressStatus is Reading
		/// or Finished.
		/// </summary>
		public bool IsNew => DateTime.UtcNow - this.PurchaseDate < ReadingStatusModel.MaxTimeSpanToBeConsiderednew;

		public string DisplayString
		{
			get
			{
				if (this.ReadingProgressStatus == ReadingProgressStatus.New)
					return OurResources.ReadingStatusNewResource;
				else
					return Culture.Current.Format(m_displayStringFormat, (PercentageRead.GetValueOrDefault() * 100.0).ToString("0"));
			}
		}

		/// <summary>
		/// Only models built with a setter can change progress; otherwise MarkComplete and
		/// ResetProgress do nothing.
		/// </summary>
		public bool CanModifyReadingProgress => m_setReadingProgress != null;

		public void MarkComplete()
		{
			if (m_setReadingProgress != null)
				m_setReadingProgress(NewReadingProgressValue.Complete);
		}

		public void ResetProgress()
		{
			if (m_setReadingProgress != null)
				m_setReadingProgress(NewReadingProgressValue.Empty);
		}

		readonly double? m_percentageRead;
		readonly DateTime m_purchaseDate;
		readonly ReadingProgressStatus m_readingStatus;
		readonly string m_displayStringFormat;
		readonly Action<NewReadingProgressValue>? m_setReadingProgress;
	}
}
