using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
    [ObjectiveCVisible]
	public sealed class DensityGraphModel : IViewModelWithBitmap, IGraphModelSource
	{
		/// <summary>
		/// The sequence is copied once, so later changes to the source do not reach Densities or
		/// TotalHitCount.
		/// </summary>
		public DensityGraphModel( string strTitle, IEnumerable<DensityData> seqDensities )
		{
			if( seqDensities == null )
				throw new ArgumentNullException( "seqDensities" );

			m_strTitle = strTitle;

			// Make sure that the data is initialized before doing anything else.
			// Otherwise it's possible for consumers to query this object before
			// the data has been added.
			m_collDensities = seqDensities.ToList().AsReadOnly();
			// The total is fixed here; an empty sequence gives 0.
			m_nTotalHitCount = m_collDensities.Sum( d => d.Hits );
		}

		/// <summary>
		/// Same as the other constructor but also keeps an opaque source object.
		/// </summary>
		public DensityGraphModel( string strTitle, IEnumerable<DensityData> seqDensities, object objSource )
		{
			if( seqDensities == null )
				throw new ArgumentNullException( "seqDensities" );

			m_strTitle = strTitle;

			// Make sure that the data is initialized before doing anything else.
			// Otherwise it's possible for consumers to query this object before
			// the data has been added.
			m_collDensities = seqDensities.ToList().AsReadOnly();
			m_objSource = objSource;
			m_nTotalHitCount = m_collDensities.Sum( d => d.Hits );
		}

		private readonly ReadOnlyCollection<DensityData> m_collDensities;
		private readonly string m_strTitle;
		private readonly object m_objSource;
		private readonly int m_nTotalHitCount;

		public string Title
		{
		    get { return m_strTitle; }
		}

		public ReadOnlyCollection<DensityData> Densities
		{
		    get { return m_collDensities; }
		}

		public object Source
		{
		    get { return m_objSource; }
		}

		public int TotalHitCount
		{
		    get { return m_nTotalHitCount; }
		}

		/// <summary>
		/// Rendering is delegated to NeedsBitmap handlers at Medium quality; with no handler the
		/// result is whatever the empty args hold.
		/// </summary>
		public BitmapSource GetBitmap()
		{
			var collector = new NeedsBitmapEventArgs( BitmapRenderQuality.Medium );
			NeedsBitmap.Raise( this, collector );
			return collector.Bitmap;
		}

		public event EventHandler<NeedsBitmapEventArgs> NeedsBitmap;
	}
}
