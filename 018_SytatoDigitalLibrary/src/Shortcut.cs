/*
 * Holds one shortcut as immutable data built inside this assembly together with its manager: a
 * title, an icon as bytes or as a URI, a display mode, a label that may be null, a command
 * parameter set and a resource id, each read back through a property.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{

	[ObjectiveCVisible]
	public sealed class Shortcut
	{
		private readonly ShortcutsManager m_manager;
		private readonly ParametersDictionary m_paramsCommand;
		private readonly string m_strTitle;
		
		private readonly byte[] m_abyIcon;
		private readonly Uri m_uriIcon;
		private readonly ShortcutDisplayMode m_shortcutDisplayMode;
		private readonly string m_strCustomLabel;
		/// <summary>
		/// The id is taken as given, with no check made on its value.
		/// </summary>
		private readonly long m_nShortcutId;
		private readonly string m_strResourceId;

		internal Shortcut(ShortcutsManager manager, long nShortcutId, string strTitle, byte[] abyIcon, Uri uriIcon, ShortcutDisplayMode shortcutDisplayMode, string strCustomLabel, ParametersDictionary paramsCommand, string strResourceId)
		{
			if (manager == null) throw new ArgumentNullException("manager");
			if (strTitle == null) throw new ArgumentNullException("strTitle");
			if (paramsCommand == null) throw new ArgumentNullException("paramsCommand");
			// Only a shortcut missing both icon forms is rejected; either form may be null alone,
			// and a shortcut may carry both.
			if (abyIcon == null && null == uriIcon) throw new ArgumentException("abyIcon or uriIcon must be non-null");

			m_manager = manager;
			m_nShortcutId = nShortcutId;
			m_strTitle = strTitle;
			m_abyIcon = abyIcon;
			m_uriIcon = uriIcon;
			m_shortcutDisplayMode = shortcutDisplayMode;
			m_strCustomLabel = strCustomLabel;
			m_paramsCommand = paramsCommand;
			m_strResourceId = strResourceId;
		}

		public string Title { get { return m_strTitle; } }
		public Uri IconUri { get { return m_uriIcon; } }
		public ShortcutDisplayMode DisplayMode { get { return m_shortcutDisplayMode; } }
		public string CustomLabel { get { return m_strCustomLabel; } }
		/// <summary>
		/// Returns the stored array itself, so a caller's changes to it reach this shortcut.
		/// </summary>
		public byte[] IconBytes { get { return m_abyIcon; } }
		public ParametersDictionary AppCommand { get { return m_paramsCommand; } }
		public string ResourceId { get { return m_strResourceId; } }

		public long ShortcutId { get { return m_nShortcutId; } }

		internal ShortcutsManager Manager { get { return m_manager; } }
	}
}
