using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.TextComparison
{
	/// <summary>
	/// Represents a comparison of two pieces of text.
	/// </summary>
	/// <typeparam name="T">Type of this comparison. Enables different algorithms to return different representations.</typeparam>
	public sealed class Comparison<T>
	{
		/// <summary>
		/// Creates a new <see cref="Comparison{T}"/> instance.
		/// </summary>
		/// <param name="content">Contents of this comparison.</param>
		/// <param name="totalWords">Total number of words in this comparison.</param>
		/// <param name="totalDifferences">Total number of differences in this comparison.</param>
		public Comparison(IEnumerable<T> content, int totalWords, int totalDifferences)
		{
			// The content is copied into a list once, so later changes to the source sequence do
			// not affect this comparison, and a lazy sequence is enumerated only here.
			Content = content.ToList().AsReadOnly();
			// Both totals are stored as given; nothing checks them against Content or each other.
			TotalWords = totalWords;
			TotalDifferences = totalDifferences;
		}

		/// <summary>
		/// Gets the content of this comparison.
		/// </summary>
		public ReadOnlyCollection<T> Content { get; }

		/// <summary>
		/// Gets the total number of words in this comparison.
		/// </summary>
		public int TotalWords { get; }

		/// <summary>
		/// Gets the total number of differences in this comparison.
		/// </summary>
		public int TotalDifferences { get; }
	}
}
