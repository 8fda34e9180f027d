using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// The base of every section of a guide. A <see cref="GuideLibrary"/> registers one prototype of
	/// each section; templates copy it with their saved settings (<see cref="CopyWithXml"/>) and a
	/// guide document copies those again for its key (<see cref="CopyForKey"/>), then starts the
	/// section's work (<see cref="StartWork"/>).
	/// </summary>
	[ObjectiveCVisible]
	public abstract class GuideSection : DataModel
	{
		public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.IsExpanded);
		public static readonly string SubtitleProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.Subtitle);
		public static readonly string HasContentProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.HasContent);
		public static readonly string CanContinueProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.CanContinue);
		public static readonly string CanRestartProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.CanRestart);
		public static readonly string IsWorkCompletedProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.IsWorkCompleted);
		public static readonly string NotesProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.Notes);
		public static readonly string SettingsOpenProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.SettingsOpen);
		public static readonly string NeedsSavingProperty = ExpressionUtility.GetPropertyName((GuideSection x) => x.NeedsSaving);

		const string c_strSection = "section";
		const string c_strName = "name";
		const string c_strVersion = "version";
		const string c_strExpanded = "expanded";

		/// <summary>Gets the section's internal name (unique among the registered sections; saved in templates).</summary>
		public abstract string Name { get; }

		/// <summary>Gets the section's title.</summary>
		public abstract string Title { get; }

		/// <summary>Gets the title sections are sorted by.</summary>
		public abstract string SortTitle { get; }

		/// <summary>Gets the section's description.</summary>
		public abstract string Description { get; }

		/// <summary>Gets the version of the section's saved settings.</summary>
		public abstract int Version { get; }

		/// <summary>Gets whether a template may hold the section more than once.</summary>
		public virtual bool SupportsManyPerTemplate
		{
			get { return false; }
		}

		/// <summary>Gets whether the section has settings (<see cref="OpenSettings"/>).</summary>
		public virtual bool HasSettings
		{
			get { return false; }
		}

		/// <summary>Gets the title of the section's settings.</summary>
		public virtual string SettingsName
		{
			get { return Title; }
		}

		/// <summary>Gets whether the section's results can be refreshed.</summary>
		public virtual bool SupportsRefresh
		{
			get { return true; }
		}

		/// <summary>Gets whether the section's references can be saved as a passage list.</summary>
		public virtual bool SupportsSaveAsPassageList
		{
			get { return false; }
		}

		/// <summary>Gets whether notes can be attached to the section's results.</summary>
		public virtual bool AcceptsNotes
		{
			get { return false; }
		}

		/// <summary>Gets whether the section's results can be copied to the clipboard (as rich text, <see cref="ExportToRichText"/>).</summary>
		public virtual bool CanCopyToClipboard
		{
			get { return true; }
		}

		/// <summary>Gets the resource list a passage list saved from the section should use instead of the user's default, or null.</summary>
		public virtual ResourceListProvider GetPassageListResourceListProviderOverride()
		{
			return null;
		}

		/// <summary>Gets the title of a passage list saved from the section.</summary>
		public virtual string GetPassageListTitle(ResourceLists resourceLists)
		{
			return Key == null ? OurResources.GuideSectionPassageListTitle :
				OurResources.GuideSectionPassageListTitleAndSubtitle.FormatWithInvariantCulture(Key.Render(resourceLists));
		}

		/// <summary>Gets whether the user's library holds what the section needs.</summary>
		public virtual bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			return true;
		}

		/// <summary>Gets whether the section may be offered under the given licences; sections that are not are never registered.</summary>
		public virtual bool IsAvailable(LicenseManager licenseManager)
		{
			return true;
		}

		/// <summary>Gets whether the section is offered in the given application family (every section is, unless it says otherwise).</summary>
		public virtual bool SupportsApplicationFamily(ApplicationFamily family)
		{
			return true;
		}

		/// <summary>Gets the work that yields the section's reference groups (each action's result a collection of <see cref="ReferenceGroup"/>).</summary>
		public virtual IEnumerable<AsyncAction> GetReferenceGroups()
		{
			return Enumerable.Empty<AsyncAction>();
		}

		/// <summary>Gets the key of the guide the section shows, or null for a template's section.</summary>
		public GuideKey Key
		{
			get { return m_key; }
		}

		/// <summary>Gets the guide that holds the section, or null.</summary>
		public IGuideSectionContainer Parent
		{
			get { return m_parent; }
		}

		/// <summary>Gets or sets whether the section is shown expanded.</summary>
		public bool IsExpanded
		{
			get
			{
				VerifyAccess();
				return m_bIsExpanded;
			}
			set
			{
				VerifyAccess();
				SetPropertyField(IsExpandedProperty, value, ref m_bIsExpanded);
			}
		}

		/// <summary>Gets or sets the line shown under the section's title (e.g. the chosen collection).</summary>
		public string Subtitle
		{
			get { return m_strSubtitle; }
			protected set { SetPropertyField(SubtitleProperty, value, ref m_strSubtitle); }
		}

		/// <summary>Gets or sets whether the section has results to show.</summary>
		public bool HasContent
		{
			get { return m_bHasContent; }
			protected set { SetPropertyField(HasContentProperty, value, ref m_bHasContent); }
		}

		/// <summary>Gets or sets whether more results can be found (<see cref="LoadMore"/>).</summary>
		public bool CanContinue
		{
			get { return m_bCanContinue; }
			protected set { SetPropertyField(CanContinueProperty, value, ref m_bCanContinue); }
		}

		/// <summary>Gets or sets whether the section's work can be started again.</summary>
		public bool CanRestart
		{
			get { return m_bCanRestart; }
			protected set { SetPropertyField(CanRestartProperty, value, ref m_bCanRestart); }
		}

		/// <summary>Gets whether the section's last work ran to its end.</summary>
		public bool IsWorkCompleted
		{
			get { return m_bIsWorkCompleted; }
			private set { SetPropertyField(IsWorkCompletedProperty, value, ref m_bIsWorkCompleted); }
		}

		/// <summary>Gets or sets the user's notes on the section (exported after its results).</summary>
		public IEnumerable<RichTextElement> Notes
		{
			get { return m_seqNotes; }
			set { SetPropertyField(NotesProperty, value, ref m_seqNotes); }
		}

		/// <summary>Gets or sets whether the section's settings are open; opening and closing run <see cref="OnSettingsOpen"/> and <see cref="OnSettingsClose"/>.</summary>
		public bool SettingsOpen
		{
			get { return m_bSettingsOpen; }
			set
			{
				if (SetPropertyField(SettingsOpenProperty, value, ref m_bSettingsOpen))
				{
					if (value)
						OnSettingsOpen();
					else
						OnSettingsClose();
				}
			}
		}

		/// <summary>Gets whether the section's settings or results changed since the guide was saved; <see cref="NeedsSavingSignificantly"/> when the change alters its results.</summary>
		public bool NeedsSaving
		{
			get { return m_bNeedsSaving; }
			private set { SetPropertyField(NeedsSavingProperty, value, ref m_bNeedsSaving); }
		}

		/// <summary>Gets whether a change since the guide was saved alters the section's results (not only how they are shown).</summary>
		public bool NeedsSavingSignificantly
		{
			get { return m_bNeedsSavingSignificantly; }
		}

		/// <summary>Gets or sets the size of the page the section's results are exported to (images are scaled to fit it); 6.5 by 9 inches at 96 dpi.</summary>
		public Size PageSize
		{
			get { return m_pageSize; }
			set { m_pageSize = value; }
		}

		/// <summary>Gets the behavior that (re)starts the section's work in its guide's work group.</summary>
		public IBehavior RefreshBehavior
		{
			get { return m_refreshBehavior ?? (m_refreshBehavior = new Behavior(Refresh, () => m_parent != null)); }
		}

		/// <summary>Gets the behavior that cancels the section's running work.</summary>
		public IBehavior CancelBehavior
		{
			get { return m_cancelBehavior ?? (m_cancelBehavior = new Behavior(Cancel, () => m_work != null && !m_work.AsyncWorkItem.IsCompleted)); }
		}

		/// <summary>Gets whether the section supports guides of the given kind.</summary>
		public bool SupportsKind(GuideKeyKind kind)
		{
			return OnSupportsKind(kind);
		}

		/// <summary>Gets whether the section supports a guide of the given key.</summary>
		public bool SupportsKey(GuideKey key)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (!SupportsKind(key.Kind))
				return false;
			switch (key.Kind)
			{
			case GuideKeyKind.BibleReference:
				return OnSupportsKey((BibleReferenceGuideKey) key);
			case GuideKeyKind.Word:
				return OnSupportsKey((WordGuideKey) key);
			case GuideKeyKind.Topic:
				return OnSupportsKey((TopicGuideKey) key);
			case GuideKeyKind.SermonTheme:
				return OnSupportsKey((SermonThemeGuideKey) key);
			default:
				return false;
			}
		}

		/// <summary>Makes a new section of this kind with this one's settings.</summary>
		public GuideSection Copy()
		{
			GuideSection section = OnCopy();
			section.m_bIsExpanded = m_bIsExpanded;
			return section;
		}

		/// <summary>Makes a new section of this kind with the settings saved in the given section element.</summary>
		/// <param name="reader">A reader positioned on a <c>section</c> element.</param>
		public GuideSection CopyWithXml(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			GuideSection section = OnCopy();
			string strExpanded = reader.GetAttribute(c_strExpanded);
			if (strExpanded != null)
				section.m_bIsExpanded = XmlConvert.ToBoolean(strExpanded);
			using (XmlReader subtree = reader.ReadSubtree())
				section.InitializeFromXml(subtree);
			return section;
		}

		/// <summary>Makes a new section of this kind with what this one saves under the given options (e.g. its configuration only).</summary>
		public GuideSection Copy(GuideSectionXmlOptions options)
		{
			var text = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
				Save(writer, options);
			using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(text.ToString())))
			{
				reader.MoveToContent();
				return CopyWithXml(reader);
			}
		}

		/// <summary>Makes a copy of this section for the guide of the given key, held by the given container.</summary>
		public GuideSection CopyForKey(GuideKey key, IGuideSectionContainer parent)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			GuideSection section = Copy();
			section.Attach(key, parent);
			return section;
		}

		/// <summary>Writes the section as a <c>section</c> element.</summary>
		public void Save(XmlWriter writer, GuideSectionXmlOptions options)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			writer.WriteStartElement(c_strSection);
			writer.WriteAttributeString(c_strName, Name);
			writer.WriteAttributeString(c_strVersion, Version.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (m_bIsExpanded)
				writer.WriteAttributeString(c_strExpanded, XmlConvert.ToString(true));
			OnSave(writer, options);
			writer.WriteEndElement();
		}

		/// <summary>Gets the section's work (clearing earlier results); none when the section declines to start.</summary>
		public IEnumerable<AsyncAction> StartWork()
		{
			if (m_key == null)
				throw new InvalidOperationException("The section is not part of a guide.");
			Clear();
			IsWorkCompleted = false;
			if (!OnStartingWork())
				return Enumerable.Empty<AsyncAction>();
			return RunWork(OnStartWork() ?? Enumerable.Empty<AsyncAction>());
		}

		/// <summary>Cancels any running work of the section and starts it again in its guide's work group.</summary>
		public void Refresh()
		{
			if (m_parent == null)
				throw new InvalidOperationException("The section is not part of a guide.");
			Cancel();
			m_work = AsyncWorker.Start(m_parent.WorkGroup, StartWork());
		}

		/// <summary>Cancels the section's running work.</summary>
		public void Cancel()
		{
			if (m_work != null)
				m_work.Cancel();
			m_work = null;
		}

		/// <summary>Exports the section's results as rich text.</summary>
		public IEnumerable<RichTextElement> ExportToRichText(IWorkState workState)
		{
			return ExportToRichTextCore(workState) ?? Enumerable.Empty<RichTextElement>();
		}

		/// <summary>Opens the section's settings.</summary>
		public void OpenSettings()
		{
			SettingsOpen = true;
		}

		/// <summary>Closes the section's settings.</summary>
		public void CloseSettings()
		{
			SettingsOpen = false;
		}

		/// <summary>Cancels any running work of the section and starts it again in the given work group.</summary>
		public void StartWork(AsyncWorkGroup workGroup)
		{
			if (workGroup == null)
				throw new ArgumentNullException("workGroup");
			Cancel();
			m_work = AsyncWorker.Start(workGroup, StartWork());
		}

		/// <summary>Gets the user's preferences of the section (kept under "GuideSections", by the section's name).</summary>
		protected GuideSectionPreferences GetGuideSectionPreferences(PreferencesSource preferencesSource)
		{
			return new GuideSectionPreferences(preferencesSource, Name);
		}

		/// <summary>Marks the guide as changed in how the section shows its results.</summary>
		protected void SetNeedsSavingWithMinorChanges()
		{
			NeedsSaving = true;
		}

		/// <summary>Marks the guide as changed in the section's results.</summary>
		protected void SetNeedsSavingWithSignificantChanges()
		{
			m_bNeedsSavingSignificantly = true;
			NeedsSaving = true;
		}

		/// <summary>Continues the section's work in the given work group without clearing its results (more results, <see cref="LoadMore"/>).</summary>
		protected void StartContinuationWork(AsyncWorkGroup workGroup)
		{
			if (workGroup == null)
				throw new ArgumentNullException("workGroup");
			Cancel();
			IsWorkCompleted = false;
			m_work = AsyncWorker.Start(workGroup, RunWork(OnStartWork() ?? Enumerable.Empty<AsyncAction>()));
		}

		/// <summary>Finds more results.</summary>
		public void LoadMore()
		{
			FindMore();
		}

		internal void Attach(GuideKey key, IGuideSectionContainer parent)
		{
			m_key = key;
			m_parent = parent;
			InitializeFromKey(key);
			OnAttachedCore();
		}

		internal void NotifyAdded()
		{
			OnAddedCore();
		}

		internal void NotifyRemoved()
		{
			Cancel();
			OnRemovedCore();
		}

		IEnumerable<AsyncAction> RunWork(IEnumerable<AsyncAction> seqWork)
		{
			foreach (AsyncAction action in seqWork)
				yield return action;
			IsWorkCompleted = true;
		}

		/// <summary>When overridden, gets whether the section supports guides of the given kind.</summary>
		protected abstract bool OnSupportsKind(GuideKeyKind kind);

		/// <summary>When overridden, gets whether the section supports the given Bible reference key (its kind is supported).</summary>
		protected virtual bool OnSupportsKey(BibleReferenceGuideKey key)
		{
			return true;
		}

		/// <summary>When overridden, gets whether the section supports the given word key (its kind is supported).</summary>
		protected virtual bool OnSupportsKey(WordGuideKey key)
		{
			return true;
		}

		/// <summary>When overridden, gets whether the section supports the given topic key (its kind is supported).</summary>
		protected virtual bool OnSupportsKey(TopicGuideKey key)
		{
			return true;
		}

		/// <summary>When overridden, gets whether the section supports the given sermon-theme key (its kind is supported).</summary>
		protected virtual bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return true;
		}

		/// <summary>When overridden, prepares a new run of the work; returning false starts none.</summary>
		protected virtual bool OnStartingWork()
		{
			return true;
		}

		/// <summary>When overridden, reacts to the section being given its guide (after <see cref="InitializeFromKey"/>).</summary>
		protected virtual void OnAttachedCore()
		{
		}

		/// <summary>When overridden, reacts to the section being added to its guide's sections.</summary>
		protected virtual void OnAddedCore()
		{
		}

		/// <summary>When overridden, reacts to the section being removed from its guide's sections.</summary>
		protected virtual void OnRemovedCore()
		{
		}

		/// <summary>When overridden, makes a new section of this kind with this one's settings.</summary>
		protected abstract GuideSection OnCopy();

		/// <summary>When overridden, clears the section's results.</summary>
		protected abstract void Clear();

		/// <summary>When overridden, gets the section's work for its key.</summary>
		protected abstract IEnumerable<AsyncAction> OnStartWork();

		/// <summary>When overridden, exports the section's results as rich text.</summary>
		protected virtual IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			return Enumerable.Empty<RichTextElement>();
		}

		/// <summary>When overridden, writes the section's settings (and, unless configuration only, its saved results).</summary>
		protected virtual void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
		{
		}

		/// <summary>When overridden, reads the settings written by <see cref="OnSave"/> from a reader over the section element.</summary>
		protected virtual void InitializeFromXml(XmlReader reader)
		{
		}

		/// <summary>When overridden, prepares the section for the guide of the given key.</summary>
		protected virtual void InitializeFromKey(GuideKey key)
		{
		}

		/// <summary>When overridden, finds more results.</summary>
		protected virtual void FindMore()
		{
		}

		/// <summary>When overridden, opens the section's settings.</summary>
		protected virtual void OnSettingsOpen()
		{
		}

		/// <summary>When overridden, closes the section's settings.</summary>
		protected virtual void OnSettingsClose()
		{
		}

		GuideKey m_key;
		IGuideSectionContainer m_parent;
		bool m_bIsExpanded;
		string m_strSubtitle;
		bool m_bHasContent;
		bool m_bCanContinue;
		bool m_bCanRestart;
		bool m_bIsWorkCompleted;
		IBehavior m_refreshBehavior;
		IBehavior m_cancelBehavior;
		AsyncWorkItemController m_work;
		IEnumerable<RichTextElement> m_seqNotes;
		bool m_bSettingsOpen;
		bool m_bNeedsSaving;
		bool m_bNeedsSavingSignificantly;
		Size m_pageSize = new Size(624, 864);
	}
}
