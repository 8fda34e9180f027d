using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a standard page orientation.
	/// </summary>
    [ObjectiveCVisible]
    public sealed class StandardPageOrientation
	{
		/// <summary>
		/// Represents a standard page orientation.
		/// </summary>
		/// <param name="strTitle">The title of the page orientation.</param>
		/// <param name="kind">The kind of orientation.</param>
		private StandardPageOrientation(StandardPageOrientationKind kind, string strTitle)
		{
            m_kind = kind;
			m_strTitle = strTitle;
		}

		#region Data members

		#region Orientation type

		/// <summary>
		/// Represents the kind of orientation.
		/// </summary>
		public static readonly StandardPageOrientation Portrait = new StandardPageOrientation(StandardPageOrientationKind.Portrait, OurResources.StandardPageOrientationPortrait);
		/// <summary>
		/// Represents the kind of orientation.
		/// </summary>
		public static readonly StandardPageOrientation Landscape = new StandardPageOrientation(StandardPageOrientationKind.Landscape, OurResources.StandardPageOrientationLandscape);

		#endregion

		#endregion

		/// <summary>
		/// Gets the ordered list of page orientations.
		/// </summary>
		public static readonly ReadOnlyCollection<StandardPageOrientation> OrderedPageOrientations = ListUtility.CreateReadOnlyCollection(
			Portrait, Landscape);

		/// <summary>
		/// Gets the orientation kind.
		/// </summary>
		/// <value>The kind of orientation.</value>
        public StandardPageOrientationKind Kind
		{
			get { return m_kind; }
		}

		/// <summary>
		/// Gets the orientation title.
		/// </summary>
		/// <value>The title of the page orientation.</value>
		public string Title
		{
			get { return m_strTitle; }
		}

        private readonly StandardPageOrientationKind m_kind;
		private readonly string m_strTitle;
	}
}
