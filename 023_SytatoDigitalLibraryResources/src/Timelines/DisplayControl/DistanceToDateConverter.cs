/*
 * Maps between a scrolled pixel distance and a date on a linear scale: date = DaysPerPixel ×
 * (distance − IgnorableDistance) + FirstJDate, and ConvertBack applies the inverse. FirstJDate
 * starts as NaN, so Convert returns null until it is set.
 */
using System;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
	public class DistanceToDateConverter
	{
		private const double c_fNotInitialized = double.NaN;
		private double m_fDaysPerPixel;

		public double DaysPerPixel
		{
			get { return m_fDaysPerPixel; }
			set { m_fDaysPerPixel = value; }
		}

		private double m_fFirstJDate = c_fNotInitialized;

		public double FirstJDate
		{
			get { return m_fFirstJDate; }
			set { m_fFirstJDate = value; }
		}

		private double m_fIgnorableDistance;

		public double IgnorableDistance
		{
			get { return m_fIgnorableDistance; }
			set { m_fIgnorableDistance = value; }
		}

		/// <summary>
		/// Example: DaysPerPixel 2, IgnorableDistance 10, FirstJDate 1000 and distance 60 give
		/// Julian date 1100; ConvertBack of that date gives 10 + 100 / 2 = 60.
		/// </summary>
		public BiblicalDate Convert(double fScrolledDistance)
		{
			if (double.IsNaN(m_fFirstJDate))
				return null;

			return new BiblicalDate(
				m_fDaysPerPixel * (fScrolledDistance - m_fIgnorableDistance) + m_fFirstJDate
				);
		}

		public double ConvertBack(BiblicalDate bdtToConvert)
		{
			// An empty date maps to distance 0 rather than through the formula.
			if (bdtToConvert.IsEmpty)
				return 0.0;

			return m_fIgnorableDistance + ((bdtToConvert.JulianDate - m_fFirstJDate) / m_fDaysPerPixel);
		}
	}
}
