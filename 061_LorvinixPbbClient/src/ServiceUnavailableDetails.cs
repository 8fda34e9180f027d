/*
 * Holds a normalized service-unavailable code plus an optional retry hint, given either as a
 * number of seconds or as a date.
 */
using System;

namespace Lorvinix.Pbb.Client
{
	public sealed class ServiceUnavailableDetails
	{
		private readonly string m_code;
		private readonly int? m_retryAfterSeconds;
		private readonly DateTime? m_retryAfterDate;

		public string Code { get { return m_code; } }
		public int? RetryAfterSeconds { get { return m_retryAfterSeconds; } }
		public DateTime? RetryAfterDate { get { return m_retryAfterDate; } }

		/// <summary>
		/// This is internal, so only this assembly builds instances; the code must be non-empty,
		/// while both retry values may stay null.
		/// </summary>
		internal ServiceUnavailableDetails(string code, int? retryAfterSeconds = null, DateTime? retryAfterDate = null)
		{
			if (code == null)
				throw new ArgumentNullException("code");
			if (code.Length == 0)
				throw new ArgumentException("code must not be empty", "code");

			m_code = code;
			m_retryAfterSeconds = retryAfterSeconds;
			m_retryAfterDate = retryAfterDate;
		}
	}
}
