using System;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a set of standard page margins.
	/// </summary>
    [ObjectiveCVisible]
    public sealed class StandardPageMargins
	{
		#region Type definitions

		/// <summary>
		/// Represents a set of standard page margins.
		/// </summary>
		/// <param name="strTitle">The title of the standard margins.</param>
		/// <param name="kind">The kind of standard margins.</param>
		/// <param name="fLeft">The left margin.</param>
		/// <param name="fTop">The top margin.</param>
		/// <param name="fRight">The right margin.</param>
		/// <param name="fBottom">The bottom margin.</param>
		private StandardPageMargins(StandardPageMarginsKind kind, string strTitle, double fLeft, double fTop, double fRight, double fBottom)
		{
            m_kind = kind;
			m_strTitle = strTitle;
			m_fLeft = fLeft;
			m_fTop = fTop;
			m_fRight = fRight;
			m_fBottom = fBottom;
		}

		#endregion

		#region Data members

		/// <summary>
		/// Represents the kind of standard margins.
		/// </summary>
		public static readonly StandardPageMargins Normal = new StandardPageMargins(StandardPageMarginsKind.Normal, OurResources.StandardPageMarginsNormal, 96.0, 96.0, 96.0, 96.0);
		/// <summary>
		/// Represents the kind of standard margins.
		/// </summary>
		public static readonly StandardPageMargins Narrow = new StandardPageMargins(StandardPageMarginsKind.Narrow, OurResources.StandardPageMarginsNarrow, 48.0, 48.0, 48.0, 48.0);
		/// <summary>
		/// Represents the kind of standard margins.
		/// </summary>
		public static readonly StandardPageMargins Moderate = new StandardPageMargins(StandardPageMarginsKind.Moderate, OurResources.StandardPageMarginsModerate, 72.0, 96.0, 72.0, 96.0);
		/// <summary>
		/// Represents the kind of standard margins.
		/// </summary>
		public static readonly StandardPageMargins Wide = new StandardPageMargins(StandardPageMarginsKind.Wide, OurResources.StandardPageMarginsWide, 192.0, 96.0, 192.0, 96.0);

		#endregion

		/// <summary>
		/// Gets the ordered list of page margins.
		/// </summary>
		public static readonly ReadOnlyCollection<StandardPageMargins> OrderedPageMargins = ListUtility.CreateReadOnlyCollection(
			Normal, Narrow, Moderate, Wide);

		/// <summary>
		/// Gets the margins' kind.
		/// </summary>
		/// <value>The kind of standard margins.</value>
        public StandardPageMarginsKind Kind
		{
			get { return m_kind; }
		}

		/// <summary>
		/// Gets the margins' title.
		/// </summary>
		/// <value>The title of the standard margins.</value>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>
		/// Gets the left margin.
		/// </summary>
		/// <value>The left margin.</value>
		public double Left
		{
			get { return m_fLeft; }
		}

		/// <summary>
		/// Gets the top margin.
		/// </summary>
		/// <value>The top margin.</value>
		public double Top
		{
			get { return m_fTop; }
		}

		/// <summary>
		/// Gets the right margin.
		/// </summary>
		/// <value>The right margin.</value>
		public double Right
		{
			get { return m_fRight; }
		}

		/// <summary>
		/// Gets the bottom margin.
		/// </summary>
		/// <value>The bottom margin.</value>
		public double Bottom
		{
			get { return m_fBottom; }
		}

        private readonly StandardPageMarginsKind m_kind;
		private readonly string m_strTitle;
		private readonly double m_fLeft;
		private readonly double m_fTop;
		private readonly double m_fRight;
		private readonly double m_fBottom;
	}
}
