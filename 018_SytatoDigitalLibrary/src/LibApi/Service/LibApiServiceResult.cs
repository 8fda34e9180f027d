using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LibApi.Service
{
	/// <summary>
	/// Represents the results of a library API service operation.
	/// </summary>
	public abstract class LibApiServiceResult
	{
		private readonly LibApiServiceError m_error;

		/// <summary>
		/// An error.
		/// </summary>
		public LibApiServiceError Error { get { return m_error; } }

		/// <summary>
		/// The operation succeeded.
		/// </summary>
		public Boolean Succeeded { get { return m_error == LibApiServiceError.None; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="LibApiServiceResult"/> class using default values for all members.
		/// </summary>
		protected LibApiServiceResult()
		{
			// With no error recorded, Succeeded is true.
			m_error = LibApiServiceError.None;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LibApiServiceResult"/> class using the specified values.
		/// </summary>
		/// <param name="error">An error.</param>
		protected LibApiServiceResult(LibApiServiceError error) : this()
		{
			// An error result must carry a real error, otherwise Succeeded would report true for a
			// failed operation.
			if (error == LibApiServiceError.None)
				throw new ArgumentOutOfRangeException("error");

			m_error = error;
		}
	}
}
