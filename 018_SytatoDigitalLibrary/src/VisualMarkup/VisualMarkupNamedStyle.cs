/*
 * Abstract base for a named visual markup style. It stores an immutable category and name, and
 * leaves the titles, resource markup and style path to subclasses. By default it applies markup in
 * previews and reports itself as a known style.
 */
using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
	[ObjectiveCVisible]
	public abstract class VisualMarkupNamedStyle
	{
		public VisualMarkupNamedStyleCategory Category
		{
			get
			{
				return m_category;
			}
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
		}

		public abstract string PlainTitle
		{
			get;
		}

		public abstract ReadOnlyCollection<RichTextElement> Title
		{
			get;
		}

		public abstract ResourceMarkup ResourceMarkup
		{
			get;
		}

		public abstract string GetStylePath();

		public virtual VisualMarkupPreview MarkupPreview
		{
			get
			{
				return VisualMarkupPreview.ApplyMarkup;
			}
		}

		public virtual bool IsUnknownStyle
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Protected, so only subclasses create styles; the name is stored as given, with no null
		/// check.
		/// </summary>
		protected VisualMarkupNamedStyle(VisualMarkupNamedStyleCategory category, string strName)
		{
			m_category = category;
			m_strName = strName;
		}

		private readonly VisualMarkupNamedStyleCategory m_category;
		private readonly string m_strName;
	}
}
