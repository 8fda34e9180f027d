using System;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
	/// <summary>
	/// A range of segments from an interlinear database.
	/// </summary>
	public sealed class InterlinearDatabaseFragment
	{
		/// <summary>
		/// An <see cref="InterlinearDatabaseFragment"/> references an overall reference (whether precise or estimated).  If this is available, it will be indicated here.
		/// Otherwise, it will be null.
		/// </summary>
		[CanBeNull]
		public DataTypeReference Reference
		{
			get { return m_reference; }
		}

		/// <summary>
		/// One or more interlinear database segments.  This will never be empty.
		/// </summary>
		public ReadOnlyCollection<InterlinearDatabaseSegment> Segments
		{
			get { return m_segments; }
		}

		public InterlinearDatabaseFragment(DataTypeReference reference, ReadOnlyCollection<InterlinearDatabaseSegment> segments)
		{
			if (segments == null)
				throw new ArgumentNullException("segments");
			// Enforces the documented rule that Segments is never empty.
			if (segments.Count == 0)
				throw new ArgumentException("Fragments must have segments.", "segments");

			m_reference = reference;
			m_segments = segments;
		}

		readonly DataTypeReference m_reference;
		readonly ReadOnlyCollection<InterlinearDatabaseSegment> m_segments;
	}
}
