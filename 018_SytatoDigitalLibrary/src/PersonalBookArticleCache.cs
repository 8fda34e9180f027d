/*
 * Keeps article ids with their surrounding text for one book and matches a new text against them
 * by similarity score. Contexts are cut to 1024 characters both when stored and when compared.
 * Queries draw from a working list copied on the first query. A context scoring 100 is taken out
 * of that list, so each stored context is matched exactly at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public sealed class PersonalBookArticleCache
	{
		private const int c_contextMaxLength = 1024;

		private readonly long m_bookId;
		private readonly IList<ArticleContext> m_articleContexts;

		/// <summary>
		/// Created on the first query; contexts added afterwards never enter it.
		/// </summary>
		private List<ArticleContext> m_unmatchedArticleContexts;

		public PersonalBookArticleCache(long bookId)
		{
			m_bookId = bookId;
			m_articleContexts = new List<ArticleContext>();
		}

		public long BookId
		{
			get
			{
				return m_bookId;
			}
		}

		public void Add(string articleId, string context)
		{
			if (articleId == null)
				throw new ArgumentNullException("articleId");
			if (context == null)
				throw new ArgumentNullException("context");
			m_articleContexts.Add(new ArticleContext { ArticleId = articleId, Context = LimitContext(context) });
		}

		/// <summary>
		/// Returns the best score and its article id, stopping at the first score of 100; on equal
		/// scores the earlier context wins. With nothing left to match it returns 0 and a null id.
		/// </summary>
		public int TryGetArticleIdWithProbability(string context, out string articleId)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (m_unmatchedArticleContexts == null)
				m_unmatchedArticleContexts = m_articleContexts.ToList();
			if (m_unmatchedArticleContexts.Count == 0)
			{
				articleId = null;
				return 0;
			}

			var most = ArticleProbabilityIndicator.Create(m_unmatchedArticleContexts[0], context);
			var eq = (ArticleContext)null;
			if (most.Probability == 100)
				eq = m_unmatchedArticleContexts[0];
			else
			{
				foreach (var objct in m_unmatchedArticleContexts.Skip(1))
				{
					var current = ArticleProbabilityIndicator.Create(objct, context);
					most = most.Probability >= current.Probability ? most : current;
					if (most.Probability == 100)
					{
						eq = objct;
						break;
					}
				}
			}

			// Only a perfect match is consumed; a lower best match stays available for later
			// queries.
			if (eq != null)
				m_unmatchedArticleContexts.Remove(eq);
			articleId = most.ArticleId;
			return most.Probability;
		}

		private class ArticleProbabilityIndicator
		{
			public readonly string ArticleId;
			public readonly int Probability;

			public static ArticleProbabilityIndicator Create(ArticleContext articleContext, string context)
			{
				return new ArticleProbabilityIndicator(articleContext.ArticleId,
					StringUtility.CalculateSimilarity(LimitContext(context), articleContext.Context));
			}

			private ArticleProbabilityIndicator(string articleId, int probability)
			{
				ArticleId = articleId;
				Probability = probability;
			}
		}

		private static string LimitContext(string context)
		{
			return context.Substring(0, Math.Min(context.Length, c_contextMaxLength));
		}

		internal System.Collections.ObjectModel.ReadOnlyCollection<ArticleContext> ArticleContexts
		{
			get
			{
				return m_articleContexts.AsReadOnly();
			}
		}
	}

	internal sealed class ArticleContext
	{
		public string ArticleId
		{
			get;
			set;
		}

		public string Context
		{
			get;
			set;
		}
	}
}
