/*
 * Holds a playback speed as an internal and an actual value plus an allowed flag, where a zero
 * value reads as normal speed 1.0.
 */
using System;

namespace Sytato.DigitalLibrary.Audio
{
	public struct AudioPlaybackSpeed
	{
		public const double ComparisonEpsilon = 0.0001;

		private readonly double m_internalSpeed;

		private readonly double m_actualSpeed;

		private readonly bool m_allowedSpeed;

		public AudioPlaybackSpeed(double speed)
		{
			m_internalSpeed = speed;
			m_actualSpeed = speed;
			m_allowedSpeed = true;
		}

		/// <summary>
		/// Internal and actual speed may differ; the one-argument constructor uses the same value
		/// for both and marks it allowed.
		/// </summary>
		public AudioPlaybackSpeed(double internalSpeed, double actualSpeed, bool allowSpeed)
		{
			m_internalSpeed = internalSpeed;
			m_actualSpeed = actualSpeed;
			m_allowedSpeed = allowSpeed;
		}

		public double ActualSpeed
		{
			get
			{
				// Reading the actual speed of a disallowed speed throws InvalidOperationException,
				// except for default(AudioPlaybackSpeed), which reads as 1.0.
				if (!AllowedSpeed && !(m_internalSpeed == 0.0 && m_actualSpeed == 0.0))
				{
					throw new InvalidOperationException();
				}

				// Values within ComparisonEpsilon of zero read as 1.0: for example, 0.00005 gives
				// 1.0 while 0.5 gives 0.5.
				if (!(Math.Abs(m_actualSpeed - 0.0) > ComparisonEpsilon))
				{
					return 1.0;
				}

				return m_actualSpeed;
			}
		}

		public double InternalSpeed
		{
			get
			{
				if (!(Math.Abs(m_internalSpeed - 0.0) > ComparisonEpsilon))
				{
					return 1.0;
				}

				return m_internalSpeed;
			}
		}

		public bool AllowedSpeed
		{
			get { return m_allowedSpeed; }
		}
	}
}
