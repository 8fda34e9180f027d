using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a standard page size.
	/// </summary>
    [ObjectiveCVisible]
    public sealed class StandardPageSize
	{
		/// <summary>
		/// Represents a standard page size.
		/// </summary>
		/// <param name="strTitle">The title of the standard page size.</param>
		/// <param name="kind">The kind of standard page size.</param>
		/// <param name="fPortraitWidth">The width of the page size in portrait orientation.</param>
		/// <param name="fPortraitHeight">The height of the page size in portrait orientation.</param>
		private StandardPageSize(StandardPageSizeKind kind, string strTitle, double fPortraitWidth, double fPortraitHeight)
		{
            m_kind = kind;
			m_strTitle = strTitle;
			m_fPortraitWidth = fPortraitWidth;
			m_fPortraitHeight = fPortraitHeight;
		}

		#region Data members

		#region Page size type

		/// <summary>
		/// Represents the kind of standard page size.
		/// </summary>
		public static readonly StandardPageSize IsoA4 = new StandardPageSize(StandardPageSizeKind.IsoA4, OurResources.StandardPageSizeIsoA4, LengthUtility.MillimetersToPixels(210.0), LengthUtility.MillimetersToPixels(297.0));
		/// <summary>
		/// Represents the kind of standard page size.
		/// </summary>
		public static readonly StandardPageSize NorthAmericaLetter = new StandardPageSize(StandardPageSizeKind.NorthAmericaLetter, OurResources.StandardPageSizeNorthAmericaLetter, LengthUtility.InchesToPixels(8.5), LengthUtility.InchesToPixels(11.0));
		/// <summary>
		/// Represents the kind of standard page size.
		/// </summary>
		public static readonly StandardPageSize NorthAmericaTabloid = new StandardPageSize(StandardPageSizeKind.NorthAmericaTabloid, OurResources.StandardPageSizeNorthAmericaTabloid, LengthUtility.InchesToPixels(11.0), LengthUtility.InchesToPixels(17.0));
		/// <summary>
		/// Represents the kind of standard page size.
		/// </summary>
		public static readonly StandardPageSize IndexCardStandard = new StandardPageSize(StandardPageSizeKind.IndexCardStandard, OurResources.StandardPageSizeIndexCardStandard, LengthUtility.InchesToPixels(3.0), LengthUtility.InchesToPixels(5.0));
		/// <summary>
		/// Represents the kind of standard page size.
		/// </summary>
		public static readonly StandardPageSize IndexCard4x6 = new StandardPageSize(StandardPageSizeKind.IndexCard4x6, OurResources.StandardPageSizeIndexCard4x6, LengthUtility.InchesToPixels(4.0), LengthUtility.InchesToPixels(6.0));

		#endregion

		#endregion

		/// <summary>
		/// Gets the ordered list of page sizes.
		/// </summary>
		public static readonly ReadOnlyCollection<StandardPageSize> OrderedPageSizes = ListUtility.CreateReadOnlyCollection(
			NorthAmericaLetter, NorthAmericaTabloid, IsoA4);

		/// <summary>
		/// Gets the size kind.
		/// </summary>
		/// <value>The kind of standard page size.</value>
        public StandardPageSizeKind Kind
		{
			get { return m_kind; }
		}

		/// <summary>
		/// Gets the size title.
		/// </summary>
		/// <value>The title of the standard page size.</value>
		public string Title
		{
			get { return m_strTitle; }
		}

		/// <summary>
		/// Gets the size's dimensions.
		/// </summary>
		/// <param name="kind">The orientation of the page size.</param>
		/// <returns>The size's dimensions.</returns>
		public System.Windows.Size GetDimensions(StandardPageOrientationKind kind)
		{
			switch(kind)
			{
				case StandardPageOrientationKind.Portrait:
					return new System.Windows.Size ( m_fPortraitWidth, m_fPortraitHeight );
				case StandardPageOrientationKind.Landscape:
					return new System.Windows.Size ( m_fPortraitHeight, m_fPortraitWidth );
				default:
					throw new ArgumentOutOfRangeException("kind");
			}
		}

        private readonly StandardPageSizeKind m_kind;
		private readonly string m_strTitle;
		private readonly double m_fPortraitWidth;
		private readonly double m_fPortraitHeight;
	}
}
