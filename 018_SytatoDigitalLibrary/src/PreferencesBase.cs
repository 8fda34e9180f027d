/*
 * Serves as a base for a named preferences object that tracks its own modified flag and revision
 * id, and leaves storage to a PreferencesManager. Initialize supplies the manager and the name.
 * Load and Save run the subclass's OnLoad and OnSave against XML and clear the modified flag,
 * while Commit stamps a new revision and hands the object to the manager.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Sytato.Utility;
using System.Linq.Expressions;

namespace Sytato.DigitalLibrary
{
	public abstract class PreferencesBase : NotifyPropertyChangedBase
	{

		public string Name
		{
			get { return m_strName; }
		}

		public bool IsModified
		{
			get { return m_bIsModified; }
		}

		public bool NeedsUpdate
		{
			get
			{
				// Requires Initialize first; the result is true when the manager holds a revision
				// other than the one this object last loaded or committed.
				return m_manager.GetRevisionId(GetType(), m_strName) != m_guidRevisionId;
			}
		}

		public bool Update()
		{
			return m_manager.UpdatePreferences(this);
		}

		public void Commit()
		{
			// Skipped while Load is running, so setters called from OnLoad do not commit a
			// half-loaded state.
			if (!m_sbIsLoading.Value)
			{
				m_guidRevisionId = Guid.NewGuid();
				m_manager.CommitPreferences(m_strName, this);
			}
		}

		protected PreferencesBase()
		{
			m_strName = "";
			m_sbIsLoading = new Scoped<bool>();
		}

		protected void SetModified()
		{
			if (!m_bIsModified)
			{
				m_bIsModified = true;
				RaisePropertyChanged("IsModified");
			}
		}

		protected abstract void OnLoad(XmlReader reader);
		protected abstract void OnSave(XmlWriter writer);

		protected bool SetPropertyField<T>(string strName, T newValue, ref T field)
		{
			return SetPropertyField(strName, newValue, ref field, EqualityComparer<T>.Default);
		}

		protected bool SetPropertyField<T>(string strName, T newValue, ref T field, IEqualityComparer<T> comparer)
		{
			// Returns true only when the value changed; an equal value raises no events and leaves
			// IsModified as it is.
			bool bModified = !comparer.Equals(field, newValue);
			if (bModified)
			{
				field = newValue;
				SetModified();
				RaisePropertyChanged(strName);
			}

			return bModified;
		}

		internal Guid RevisionId
		{
			get
			{
				return m_guidRevisionId;
			}
		}
		internal void Initialize(PreferencesManager manager, string strName)
		{
			m_manager = manager;
			m_strName = strName;
		}

		internal void Load(Guid revision, XmlReader reader)
		{
			// The loading flag is scoped to this block, and the modified flag is cleared after
			// OnLoad because the setters that OnLoad calls mark the object modified.
			using (m_sbIsLoading.SetValue(true))
			{
				OnLoad(reader);

				m_guidRevisionId = revision;
				ClearModified();
			}
		}

		internal void Save(XmlWriter writer)
		{
			OnSave(writer);
			
			ClearModified();
		}

		private void ClearModified()
		{
			if (m_bIsModified)
			{
				m_bIsModified = false;
				RaisePropertyChanged("IsModified");
			}
		}

		private bool m_bIsModified;
		private Scoped<bool> m_sbIsLoading;
		private string m_strName;
		private Guid m_guidRevisionId;
		private PreferencesManager m_manager;
	}
}
