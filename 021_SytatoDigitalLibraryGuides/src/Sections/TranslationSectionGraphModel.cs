using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Models the critical data needed to display graphs in the document area of the guides window.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class TranslationSectionGraphModel
	{
		/// <summary>
		/// Constructs an instance of the <see cref="TranslationSectionGraphModel"/> class with the specified parameters.
		/// </summary>
		/// <param name="nSelectedIndex">null indicates no graph is selected</param>
		public TranslationSectionGraphModel(DensityGraphModel densityGraphModel, RingGraphModel ringGraphModel, int? nSelectedIndex)
		{
			m_densityGraphModel = densityGraphModel;
			m_ringGraphModel = ringGraphModel;
			m_nSelectedIndex = nSelectedIndex;
		}

		/// <summary>
		/// Constructs an instance with no graph selected.
		/// </summary>
		public TranslationSectionGraphModel(DensityGraphModel densityGraphModel, RingGraphModel ringGraphModel)
			: this(densityGraphModel, ringGraphModel, null)
		{
		}

		/// <summary>
		/// Contains the density graph model to display in the density graph usercontrol.
		/// </summary>
		public DensityGraphModel DensityGraphModel
		{
			get
			{
				return m_densityGraphModel;
			}
		}

		/// <summary>
		/// Contains the ring graph model to display in the ring graph usercontrol.
		/// </summary>
		public RingGraphModel RingGraphModel
		{
			get
			{
				return m_ringGraphModel;
			}
		}

		/// <summary>
		/// Specifies the selected index within the transliteration, lemma or words list.
		/// </summary>
		public int? SelectedIndex
		{
			get
			{
				return m_nSelectedIndex;
			}
		}

		private readonly DensityGraphModel m_densityGraphModel;
		private readonly RingGraphModel m_ringGraphModel;
		private readonly int? m_nSelectedIndex;
	}
}
