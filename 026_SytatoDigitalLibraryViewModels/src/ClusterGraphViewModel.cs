using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Metadata for the graph and the graphing itself
	/// Will be applied directly onto the visual area
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ClusterGraphViewModel : NotifyPropertyChangedImmutableBase
	{
		/// <summary>
		/// Every graph reports the same 600 by 600 natural size regardless of how many resources it
		/// holds.
		/// </summary>
		static readonly Size s_szNatural = new Size(600, 600);
		readonly ClusterGraphViewType m_viewType;
		readonly DistanceMatrix<VectorResourceTipLabel> m_matrix;
		/// <summary>
		/// Pairs of percentage match and record id; the list is handed out as-is, so changes by
		/// callers show up here too.
		/// </summary>
		readonly List<TupleStruct<double, int>> m_listPairs;

		/// <summary>
		/// construction needs all the inputs and the percentage calculations
		/// </summary>
		/// <param name="distMatrix">Actual matrix with all the direct and indirect distance calculations</param>
		/// <param name="listtuplePairPercentages">made here for display - record ids and percentage matches</param>
		/// <param name="viewType">whether to show ordered or cluster (they have the same information, but display differently)</param>
		public ClusterGraphViewModel(DistanceMatrix<VectorResourceTipLabel> distMatrix, List<TupleStruct<double, int>> listtuplePairPercentages, ClusterGraphViewType viewType)
		{
			m_viewType = viewType;
			m_matrix = distMatrix;
			m_listPairs = listtuplePairPercentages;
		}

		public ClusterGraphViewType ViewingType
		{
			get { return m_viewType; }
		}

		public DistanceMatrix<VectorResourceTipLabel> DistanceMatrix
		{
			get { return m_matrix; }
		}

		public List<TupleStruct<double, int>> PairPercentages
		{
			get { return m_listPairs; }
		}

		public Size NaturalSize
		{
			get { return s_szNatural; }
		}
	}
}
