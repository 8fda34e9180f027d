using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.TextComparison
{
	/// <summary>
	/// Represents a block of comparison data.
	/// </summary>
	public sealed class CompareBlock
	{
		/// <summary>
		/// Creates a new <see cref="CompareBlock"/> instance.
		/// </summary>
		/// <param name="text">Text of the block.</param>
		/// <param name="comparison">Results of the comparison.</param>
		/// <param name="alignedMilestone">The aligned milestone of the block.</param>
		/// <param name="language">Language of the block.</param>
		public CompareBlock(string text, Comparison<CompareRun> comparison, AlignedMilestone alignedMilestone, LanguageName language)
		{
			Text = text;
			Comparison = comparison;
			Language = language;
			// Reference and Milestone are read through this milestone on every access, so the
			// constructor must not be given null.
			m_alignedMilestone = alignedMilestone;
		}

		/// <summary>
		/// Gets the reference represented by this block.
		/// </summary>
		public DataTypeReference Reference => m_alignedMilestone.Reference;

		/// <summary>
		/// Gets the milestone represented by this block.
		/// </summary>
		public ResourceMilestone Milestone => m_alignedMilestone.Milestone;

		/// <summary>
		/// Gets the comparison.
		/// </summary>
		public Comparison<CompareRun> Comparison { get; }

		/// <summary>
		/// Gets the text.
		/// </summary>
		public string Text { get; }

		/// <summary>
		/// Gets the language.
		/// </summary>
		public LanguageName Language { get; }

		readonly AlignedMilestone m_alignedMilestone;
	}
}
