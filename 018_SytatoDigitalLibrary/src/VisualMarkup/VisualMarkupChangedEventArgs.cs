using System;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	/// <summary>
	/// Provides information for a <see cref="VisualMarkupManager.VisualMarkupChanged"/> event.
	/// </summary>
	public sealed class VisualMarkupChangedEventArgs : EventArgs
	{
		private readonly VisualMarkupChangeType m_changeType;
		private readonly string m_strAffectedResourceId;
		private readonly VisualMarkupStyleInfo m_styleInfo;

		/// <summary>
		/// Constructs a visual markup changed event args object.
		/// </summary>
		/// <param name="changeType">The markup change type.</param>
		/// <param name="strAffectedResourceId">The affected resource, or null if none.</param>
		public VisualMarkupChangedEventArgs(VisualMarkupChangeType changeType, string strAffectedResourceId)
			: this(changeType, strAffectedResourceId, (VisualMarkupStyleInfo)null)
		{
		}

		/// <summary>
		/// Constructs a visual markup changed event args object.
		/// </summary>
		/// <param name="changeType">The markup change type.</param>
		/// <param name="strAffectedResourceId">The affected resource, or null if none.</param>
		public VisualMarkupChangedEventArgs(VisualMarkupChangeType changeType, string strAffectedResourceId,
			string strPaletteName, string strStyleName)
			: this(changeType, strAffectedResourceId, new VisualMarkupStyleInfo(strPaletteName, strStyleName))
		{
		}

		/// <summary>
		/// Gets the type of change that occurred.
		/// </summary>
		public VisualMarkupChangeType ChangeType
		{
			get { return m_changeType; }
		}

		/// <summary>
		/// Gets the unique identifier of the resource that is affected, or null if none.
		/// </summary>
		public string AffectedResourceId
		{
			get { return m_strAffectedResourceId; }
		}

		/// <summary>
		/// Returns the visual markup style info for the values that were changed.
		/// </summary>
		/// <returns>The visual markup style info or null if not appropriate.</returns>
		public VisualMarkupStyleInfo StyleInfo
		{
			get { return m_styleInfo; }
		}

		/// <summary>
		/// Returns true if the markup for the specified resource has changed.
		/// </summary>
		/// <param name="strResourceId">The resource identifier.</param>
		/// <returns>True if the markup for the resource has changed.</returns>
		public bool HasChanged(string strResourceId)
		{
			// A null argument is rejected so it cannot be mistaken for the "all resources" marker
			// that a null affected id stands for.
			if (strResourceId == null)
				throw new ArgumentNullException("strResourceId");

			// A change with no affected resource counts as a change to every resource; otherwise
			// only an ordinal string match counts.
			return m_strAffectedResourceId == null || m_strAffectedResourceId == strResourceId;
		}

		private VisualMarkupChangedEventArgs(VisualMarkupChangeType changeType, string strAffectedResourceId,
			VisualMarkupStyleInfo styleInfo)
		{
			m_changeType = changeType;
			m_strAffectedResourceId = strAffectedResourceId;
			m_styleInfo = styleInfo;
		}
	}
}
