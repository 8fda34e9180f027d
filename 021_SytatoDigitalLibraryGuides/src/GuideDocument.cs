using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// An open guide: the sections of its template for one key. Opened through
	/// <see cref="GuideTemplate.OpenGuide"/> (a saved guide is read back from its XML), saved through
	/// <see cref="Save()"/> and released with <see cref="Close"/>.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GuideDocument : DataModel, IGuideSectionContainer
	{
		public static readonly string TitleProperty = ExpressionUtility.GetPropertyName((GuideDocument x) => x.Title);
		public static readonly string SelectedReferenceRangeProperty = ExpressionUtility.GetPropertyName((GuideDocument x) => x.SelectedReferenceRange);

		const string c_strGuide = "guide";
		const string c_strTemplate = "template";
		const string c_strKey = "key";
		const string c_strTitle = "title";
		const string c_strModified = "modified";
		const string c_strSections = "sections";
		const string c_strSection = "section";
		const string c_strName = "name";

		/// <summary>Creates a new guide of the given template for the given key, with the template's sections that support the key.</summary>
		public GuideDocument(GuideTemplate template, GuideKey key, GuidePreferencesHelper preferencesHelper, ResourceLists resourceLists)
			: this(global::Lorvinix.Documents.Contracts.Guides.GuideTemplateSyncItem.ConvertGuidToId(Guid.NewGuid()), template, key, preferencesHelper, resourceLists)
		{
			m_dtModified = DateTime.UtcNow;
			foreach (GuideSection section in template.Sections.Where(s => s.SupportsKey(key)))
				AddSectionCore(m_sections.Count, section.CopyForKey(key, this));
		}

		/// <summary>Reads a saved guide (written by <see cref="Save(XmlWriter)"/>) of a template registered in the library.</summary>
		public GuideDocument(string strGuideId, XmlReader reader, GuideLibrary library, GuidePreferencesHelper preferencesHelper, ResourceLists resourceLists)
			: this(strGuideId, ReadGuide(reader), library, preferencesHelper, resourceLists)
		{
		}

		GuideDocument(string strGuideId, XElement elemGuide, GuideLibrary library, GuidePreferencesHelper preferencesHelper, ResourceLists resourceLists)
			: this(strGuideId, library.Templates.First(t => t.Name == (string) elemGuide.Attribute(c_strTemplate)),
				GuideKeyUtility.LoadKeyFromString((string) elemGuide.Attribute(c_strKey)), preferencesHelper, resourceLists)
		{
			m_strTitle = (string) elemGuide.Attribute(c_strTitle);
			m_dtModified = ((string) elemGuide.Attribute(c_strModified)).TryParseIso8601() ?? DateTime.UtcNow;
			XElement elemSections = elemGuide.Element(c_strSections);
			if (elemSections != null)
			{
				// Sections that are no longer registered (or not licensed) are dropped.
				foreach (XElement elemSection in elemSections.Elements(c_strSection))
				{
					GuideSection prototype = library.GetSectionByName((string) elemSection.Attribute(c_strName));
					if (prototype == null || !prototype.SupportsKey(m_key))
						continue;
					using (XmlReader sectionReader = elemSection.CreateReader())
					{
						sectionReader.MoveToContent();
						GuideSection section = prototype.CopyWithXml(sectionReader);
						section.Attach(m_key, this);
						AddSectionCore(m_sections.Count, section);
					}
				}
			}
		}

		GuideDocument(string strGuideId, GuideTemplate template, GuideKey key, GuidePreferencesHelper preferencesHelper, ResourceLists resourceLists)
		{
			if (strGuideId == null)
				throw new ArgumentNullException("strGuideId");
			if (template == null)
				throw new ArgumentNullException("template");
			if (key == null)
				throw new ArgumentNullException("key");
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");

			m_strGuideId = strGuideId;
			m_template = template;
			m_key = key;
			m_preferencesHelper = preferencesHelper;
			m_resourceLists = resourceLists;
			m_sections = ObservableCollectionUtility.Create<GuideSection>();
			m_sectionsReadOnly = new ReadOnlyObservableCollection<GuideSection>(m_sections);
			m_workGroup = new AsyncWorkGroup();
			m_mediaManager = new MediaManager(m_workGroup);
			m_undoStack = new Stack<UndoableOperation>();
		}

		/// <summary>Gets the guide's id.</summary>
		public string GuideId
		{
			get { return m_strGuideId; }
		}

		/// <summary>Gets the guide's template.</summary>
		public GuideTemplate Template
		{
			get { return m_template; }
		}

		/// <summary>Gets the guide's key.</summary>
		public GuideKey Key
		{
			get { return m_key; }
		}

		/// <summary>Gets the kind of the guide's key.</summary>
		public GuideKeyKind KeyKind
		{
			get { return m_key.Kind; }
		}

		/// <summary>Gets the preferences helper the guide was opened with.</summary>
		public GuidePreferencesHelper PreferencesHelper
		{
			get { return m_preferencesHelper; }
		}

		/// <summary>Gets or sets the guide's title; by default the template's title and the key.</summary>
		public string Title
		{
			get
			{
				VerifyAccess();
				return m_strTitle ?? OurResources.GuideFullTitle.FormatWithInvariantCulture(m_template.Title, m_key.Render(m_resourceLists));
			}
			set
			{
				VerifyAccess();
				SetPropertyField(TitleProperty, value, ref m_strTitle);
			}
		}

		/// <summary>Gets when the guide was last saved (UTC).</summary>
		public DateTime Modified
		{
			get { return m_dtModified; }
		}

		/// <summary>Gets the guide's sections.</summary>
		public ReadOnlyObservableCollection<GuideSection> Sections
		{
			get { return m_sectionsReadOnly; }
		}

		/// <summary>Gets or sets the range of the key's references the sections show (null: all passages).</summary>
		public ReferenceRange SelectedReferenceRange
		{
			get { return m_selectedReferenceRange; }
			set { SetPropertyField(SelectedReferenceRangeProperty, value, ref m_selectedReferenceRange); }
		}

		/// <summary>Gets the work group the sections' work runs in; closing the guide cancels it.</summary>
		public AsyncWorkGroup WorkGroup
		{
			get { return m_workGroup; }
		}

		/// <summary>Gets the manager of the media the guide's sections have shown.</summary>
		public MediaManager MediaManager
		{
			get { return m_mediaManager; }
		}

		/// <summary>Gets or sets the reference groups a section last handed to the guide (the grammatical relationships
		/// section sets them from its GetReferenceGroups).</summary>
		public IList<ReferenceGroup> GroupedReferences { get; set; }

		/// <summary>Gets whether there is an operation to undo.</summary>
		public bool CanUndo
		{
			get { return m_undoStack.Count != 0; }
		}

		/// <summary>Does the operation and, if it can be undone, keeps it for <see cref="Undo"/>.</summary>
		public void ExecuteUndoableOperation(UndoableOperation operation)
		{
			if (operation == null)
				throw new ArgumentNullException("operation");
			VerifyAccess();
			operation.Do();
			if (operation.CanUndo)
				m_undoStack.Push(operation);
			else
				m_undoStack.Clear();
		}

		/// <summary>Undoes the last operation.</summary>
		public void Undo()
		{
			VerifyAccess();
			if (m_undoStack.Count == 0)
				throw new InvalidOperationException("There is nothing to undo.");
			m_undoStack.Pop().Undo();
		}

		public void AddSection(GuideSection section)
		{
			InsertSection(m_sections.Count, section);
		}

		public void InsertSection(int nIndex, GuideSection section)
		{
			if (section == null)
				throw new ArgumentNullException("section");
			VerifyAccess();
			if (!section.SupportsKey(m_key))
				throw new InvalidOperationException("Section does not support the key of this guide.");
			AddSectionCore(nIndex, section.Key == null ? section.CopyForKey(m_key, this) : section);
		}

		public void MoveSection(int nNewIndex, GuideSection section)
		{
			VerifyAccess();
			m_sections.Move(IndexOf(section), nNewIndex);
		}

		public bool CanMoveSectionDown(GuideSection section)
		{
			int nIndex = m_sections.IndexOf(section);
			return nIndex != -1 && nIndex < m_sections.Count - 1;
		}

		public void MoveSectionDown(GuideSection section)
		{
			if (!CanMoveSectionDown(section))
				throw new InvalidOperationException();
			MoveSection(m_sections.IndexOf(section) + 1, section);
		}

		public bool CanMoveSectionUp(GuideSection section)
		{
			return m_sections.IndexOf(section) > 0;
		}

		public void MoveSectionUp(GuideSection section)
		{
			if (!CanMoveSectionUp(section))
				throw new InvalidOperationException();
			MoveSection(m_sections.IndexOf(section) - 1, section);
		}

		public void RemoveSection(GuideSection section)
		{
			VerifyAccess();
			m_sections.RemoveAt(IndexOf(section));
			section.NotifyRemoved();
		}

		/// <summary>Removes every section (a guide saved without sections is deleted).</summary>
		public void RemoveAllSections()
		{
			VerifyAccess();
			List<GuideSection> listRemoved = m_sections.ToList();
			m_sections.Clear();
			listRemoved.ForEach(section => section.NotifyRemoved());
		}

		Scope IGuideSectionContainer.StartWorking()
		{
			return StartWorking();
		}

		/// <summary>Writes the guide with its sections and their results.</summary>
		public void Save(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			VerifyAccess();
			m_dtModified = DateTime.UtcNow;
			writer.WriteStartElement(c_strGuide);
			writer.WriteAttributeString(c_strTemplate, m_template.Name);
			writer.WriteAttributeString(c_strKey, m_key.SaveToString());
			// A title the user gave is kept; without one the title follows the template's title and the key.
			if (m_strTitle != null)
				writer.WriteAttributeString(c_strTitle, m_strTitle);
			writer.WriteAttributeString(c_strModified, m_dtModified.ToIso8601());
			writer.WriteStartElement(c_strSections);
			foreach (GuideSection section in m_sections)
				section.Save(writer, GuideSectionXmlOptions.None);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		/// <summary>Saves the guide through its template's library.</summary>
		public void Save()
		{
			m_template.SaveGuide(this);
		}

		/// <summary>Releases the guide (it may be opened again) and cancels its sections' work.</summary>
		public void Close()
		{
			m_workGroup.Dispose();
			m_template.ReleaseGuide(this);
		}

		void AddSectionCore(int nIndex, GuideSection section)
		{
			m_sections.Insert(nIndex, section);
			section.NotifyAdded();
		}

		int IndexOf(GuideSection section)
		{
			int nIndex = m_sections.IndexOf(section);
			if (nIndex == -1)
				throw new InvalidOperationException("The section is not part of this guide.");
			return nIndex;
		}

		static XElement ReadGuide(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			reader.MoveToContent();
			return (XElement) XNode.ReadFrom(reader);
		}

		readonly string m_strGuideId;
		readonly GuideTemplate m_template;
		readonly GuideKey m_key;
		readonly GuidePreferencesHelper m_preferencesHelper;
		readonly ResourceLists m_resourceLists;
		readonly ObservableCollection<GuideSection> m_sections;
		readonly ReadOnlyObservableCollection<GuideSection> m_sectionsReadOnly;
		readonly AsyncWorkGroup m_workGroup;
		readonly MediaManager m_mediaManager;
		readonly Stack<UndoableOperation> m_undoStack;
		string m_strTitle;
		DateTime m_dtModified;
		ReferenceRange m_selectedReferenceRange;
	}
}
