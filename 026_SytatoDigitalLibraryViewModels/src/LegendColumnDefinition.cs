/*
 * Describes one legend column: a required label, an optional short label, a text alignment and
 * whether the column is marked as a link.
 */
using System;
using System.Windows;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	[ObjectiveCVisible]
	public sealed class LegendColumnDefinition
	{
		readonly string m_strLabel;
		readonly string m_strShortLabel;
		readonly TextAlignment m_textAlignment;
		readonly bool m_bIsLink;

		/// <summary>
		/// This overload uses left alignment, no short label and no link.
		/// </summary>
		public LegendColumnDefinition(string strLabel) : this(strLabel, null, TextAlignment.Left, false) { }
		/// <summary>
		/// This overload keeps the given alignment and short label but marks the column as not a
		/// link.
		/// </summary>
		public LegendColumnDefinition(string strLabel, string strShortLabel, TextAlignment textAlignment) : this(strLabel, strShortLabel, textAlignment, false) { }
		public LegendColumnDefinition(string strLabel, string strShortLabel, TextAlignment textAlignment, bool bIsLink)
		{
			// Only the label is checked, so a null short label is accepted.
			if (strLabel == null) throw new ArgumentNullException("strLabel");
			m_strLabel = strLabel;
			m_strShortLabel = strShortLabel;
			m_textAlignment = textAlignment;
			m_bIsLink = bIsLink;
		}

		public string Label
		{
			get { return m_strLabel; }
		}

		public string ShortLabel
		{
			get { return m_strShortLabel; }
		}

		public TextAlignment TextAlignment
		{
			get { return m_textAlignment; }
		}

		public bool IsLink
		{
			get { return m_bIsLink; }
		}
	}
}
