using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// The base of every user document: its title, import id and references as stored in the
	/// <see cref="DocumentManager"/>'s index, a modified flag and the load, save and index steps
	/// that each kind fills in.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class Document : DisposableService, INotifyPropertyChanged
	{
		/// <summary>
		/// Takes the title, import id and references from the info; the content is read by
		/// <see cref="LoadCore"/>.
		/// </summary>
		protected Document(DocumentInfo info)
		{
			if (info == null)
				throw new ArgumentNullException(nameof(info));

			m_info = info;
			m_strTitle = info.Title;
			m_strImportId = info.ImportId;
			m_references = info.References;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public DocumentInfo Info
		{
			get { return m_info; }
		}

		public DocumentKind Kind
		{
			get { return m_info.Kind; }
		}

		public DocumentManager DocumentManager
		{
			get { return m_info.DocumentManager; }
		}

		/// <summary>
		/// Setting a different title marks the document modified; <see cref="DocumentManager.SaveDocument"/>
		/// makes it unique among documents of the same kind.
		/// </summary>
		public string Title
		{
			get { return m_strTitle; }
			set
			{
				VerifyNotDisposed();
				if (m_strTitle != value)
				{
					m_strTitle = value;
					OnTitleChanged();
					SetModified();
					RaisePropertyChanged(TitleProperty);
				}
			}
		}

		public string ImportId
		{
			get { return m_strImportId; }
		}

		public ReadOnlyCollection<DataTypeReference> References
		{
			get { return m_references; }
		}

		public bool IsModified
		{
			get { return m_bModified; }
		}

		/// <summary>
		/// Saves the document through its manager: the index row first, then <see cref="SaveCore"/>.
		/// </summary>
		public void Save()
		{
			VerifyNotDisposed();
			DocumentManager.SaveDocument(this);
		}

		/// <summary>
		/// Adds the document's words and references to the indexer.
		/// </summary>
		public void Index(Indexer indexer, IWorkState state)
		{
			VerifyNotDisposed();
			IndexCore(indexer, state);
		}

		public static readonly string TitleProperty = "Title";
		public static readonly string ReferencesProperty = "References";
		public static readonly string IsModifiedProperty = "IsModified";

		protected virtual void LoadCore(IWorkState state)
		{
		}

		protected virtual void SaveCore()
		{
		}

		protected virtual void IndexCore(Indexer indexer, IWorkState state)
		{
		}

		protected virtual void OnTitleChanged()
		{
		}

		protected virtual void OnReferencesChanged()
		{
		}

		protected virtual void OnPropertyChanged(string strPropertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
		}

		protected void RaisePropertyChanged(params string[] propertyNames)
		{
			foreach (string strPropertyName in propertyNames)
				OnPropertyChanged(strPropertyName);
		}

		/// <summary>
		/// Raises PropertyChanged for the properties when the returned scope is disposed, after the changes made within it.
		/// </summary>
		protected Scope ScopedPropertyChange(params string[] propertyNames)
		{
			return Scope.Create(() => RaisePropertyChanged(propertyNames));
		}

		/// <summary>
		/// Sets the field and raises PropertyChanged when the value differs; returns whether it did.
		/// </summary>
		protected bool SetPropertyField<T>(string strPropertyName, T value, ref T field)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;

			field = value;
			RaisePropertyChanged(strPropertyName);
			return true;
		}

		protected void SetModified()
		{
			if (!m_bModified)
			{
				m_bModified = true;
				RaisePropertyChanged(IsModifiedProperty);
			}
		}

		protected void SetReferences(IEnumerable<DataTypeReference> references)
		{
			VerifyNotDisposed();
			var newReferences = (references ?? Enumerable.Empty<DataTypeReference>()).ToList().AsReadOnly();
			if (!newReferences.SequenceEqual(m_references))
			{
				m_references = newReferences;
				OnReferencesChanged();
				SetModified();
				RaisePropertyChanged(ReferencesProperty);
			}
		}

		/// <summary>
		/// Marks the document modified from within <see cref="LoadCore"/>: what was loaded already
		/// differs from what is stored, so the document stays modified after the load.
		/// </summary>
		protected void SetModifiedWhileLoading()
		{
			m_bModifiedWhileLoading = true;
		}

		protected internal void SetImportId(string strImportId)
		{
			VerifyNotDisposed();
			if (m_strImportId != strImportId)
			{
				m_strImportId = strImportId;
				SetModified();
			}
		}

		internal void InternalSetInfo(DocumentInfo info)
		{
			m_info = info;
		}

		internal void InternalLoad(IWorkState state)
		{
			VerifyNotDisposed();
			m_bModifiedWhileLoading = false;
			LoadCore(state);
			m_bModified = m_bModifiedWhileLoading;
		}

		internal void InternalSave()
		{
			VerifyNotDisposed();
			SaveCore();
			m_bModified = false;
			RaisePropertyChanged(IsModifiedProperty);
		}

		DocumentInfo m_info;
		string m_strTitle;
		string m_strImportId;
		ReadOnlyCollection<DataTypeReference> m_references;
		bool m_bModified;
		bool m_bModifiedWhileLoading;
	}
}
