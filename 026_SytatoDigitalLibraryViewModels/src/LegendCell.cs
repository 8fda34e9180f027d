/*
 * Holds one legend cell's label and optional short label, plus three callbacks that Hover,
 * StopHover and Navigate simply invoke.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	[ObjectiveCVisible]
	public sealed class LegendCell
	{
		readonly string m_strLabel;
		readonly string m_strShortLabel;
		readonly Action m_fnHover;
		readonly Action m_fnStopHover;
		readonly Action m_fnNavigate;

		public LegendCell(string strLabel) : this(strLabel, null) { }
		/// <summary>
		/// This overload supplies no-op callbacks, so the three action methods can always be called
		/// safely.
		/// </summary>
		public LegendCell(string strLabel, string strShortLabel) : this(strLabel, strShortLabel, (() => { }), (() => { }), (() => { })) { }
		public LegendCell(string strLabel, string strShortLabel, Action fnHover, Action fnStopHover, Action fnNavigate)
		{
			// The label and all three callbacks must be non-null. ShortLabel alone may be null,
			// and the single-argument overload passes null for it.
			if (strLabel == null) throw new ArgumentNullException("strLabel");
			if (fnHover == null) throw new ArgumentNullException("fnHover");
			if (fnStopHover == null) throw new ArgumentNullException("fnStopHover");
			if (fnNavigate == null) throw new ArgumentNullException("fnNavigate");
			m_strLabel = strLabel;
			m_strShortLabel = strShortLabel;
			m_fnHover = fnHover;
			m_fnStopHover = fnStopHover;
			m_fnNavigate = fnNavigate;
		}

		public string Label
		{
			get { return m_strLabel; }
		}

		public string ShortLabel
		{
			get { return m_strShortLabel; }
		}

		public void Hover()
		{
			m_fnHover();
		}

		public void StopHover()
		{
			m_fnStopHover();
		}

		public void Navigate()
		{
			m_fnNavigate();
		}
	}
}
