using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Guides;
using Sytato.DigitalLibrary.GuideTransactions;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Utility;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.To;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Guides
{
	/// <summary>
	/// Represents a collection of available templates and provides facilities for persisting them.
	/// </summary>
	/// <remarks>
	/// <para>This specifically does not implement <see cref="IVerifiableObject"/> so that the control can
	/// ignore the current license state entirely (it is only needed for preview templates, which is a business
	/// rule enforced by other code).</para>
	/// </remarks>
	/// <preliminary />
	[ObjectiveCVisible]
	public sealed class GuideLibrary : IDisposable
	{
		private GuideManager m_guideManager;
		readonly LicenseManager m_licenseManager;
		readonly ResourceLists m_resourceLists;

		/// <summary>Allows us to add and remove guide templates, and supports listeners to events.</summary>
		readonly ObservableCollection<GuideTemplate> m_collTemplates;

		/// <summary>A read-only version of <see cref="m_collTemplates"/> so it can safely be exposed publicly.</summary>
		readonly ReadOnlyObservableCollection<GuideTemplate> m_collTemplatesReadOnly;

		/// <summary>Exposes the registered sections.</summary>
		readonly List<GuideSection> m_registeredSections;

		/// <summary>Uses template names as keys; the keys are used to verify that guides are singletons.</summary>
		readonly Dictionary<string, List<GuideKey>> m_dictActiveGuides;

		/// <summary>The library must only be used on the thread that created it.</summary>
		readonly Dispatcher m_dispatcher;

		#region constructor

		/// <summary>Initializes a new instance of the <see cref="GuideLibrary"/> class.</summary>
		/// <param name="guideManager">The <see cref="GuideManager"/> to use.</param>
		/// <param name="licenseManager">The <see cref="LicenseManager"/> to use.</param>
		/// <param name="resourceLists">The <see cref="ResourceLists"/> to use.</param>
		/// <exception cref="ArgumentNullException">
		///     <para><paramref name="guideManager"/> is <see langword="null"/>.</para>
		///     <para>- or -</para>
		///     <para><paramref name="licenseManager"/> is <see langword="null"/>.</para>
		///     <para>- or -</para>
		///     <para><paramref name="resourceLists"/> is <see langword="null" />.</para>
		/// </exception>
		public GuideLibrary(GuideManager guideManager, LicenseManager licenseManager,
			ResourceLists resourceLists)
		{
			if (guideManager == null)
				throw new ArgumentNullException("guideManager");
			if (licenseManager == null)
				throw new ArgumentNullException("licenseManager");
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");

			// Captures the creating thread's dispatcher; every guarded member throws when called
			// from any other thread, and queued template events are delivered here.
			m_dispatcher = Dispatcher.CurrentDispatcher;

			// Assign fields
			m_guideManager   = guideManager;
			m_licenseManager = licenseManager;
			m_resourceLists  = resourceLists;

			// Create fields
			m_collTemplates = ObservableCollectionUtility.Create<GuideTemplate>();
			m_collTemplatesReadOnly = new ReadOnlyObservableCollection<GuideTemplate>(m_collTemplates);
			m_registeredSections = new List<GuideSection>();
			m_dictActiveGuides = new Dictionary<string, List<GuideKey>>();

			// Hook up events
			m_guideManager.UserTemplateChanged += (sender, e) => GuideManager_UserTemplateChanged(sender,
				new UserGuideTemplateChangedEventArgs((GuideTemplateChangedOperation) e.Operation, e.Name, (GuideTemplateData) e.Data));
		}

		#endregion

		#region public properties

		/// <summary>Gets the list of templates in this library.</summary>
		/// <value>The list of templates in this library.</value>
		/// <remarks><para>This collection should be exposed to an editor that lets people edit the Templates.</para></remarks>
		public ReadOnlyObservableCollection<GuideTemplate> Templates
		{
			get
			{
				VerifyAccess();
				return m_collTemplatesReadOnly;
			}
		}


		/// <summary>Gets the user's passage guide template.</summary>
		/// <remarks>If the user has renamed the default template, this is the title they renamed it to; otherwise this
		/// should be <see cref="PassageGuideTemplate"/>.</remarks>
		public GuideTemplate UserPassageGuideTemplate
		{
			get
			{
				VerifyAccess();
				return GetUserGuide(OurResources.PassageGuideUserDefaultTitle, GuideKeyKind.BibleReference,
					PassageGuideTemplate);
			}
		}

		/// <summary>Gets the default passage template.</summary>
		/// <value>The default passage template.</value>
		public GuideTemplate PassageGuideTemplate
		{
			get
			{
				VerifyAccess();
				// Throws InvalidOperationException if no template named "PassageGuide" is
				// registered, such as before LoadTemplates has run; the other built-in template
				// properties behave the same way.
				return m_collTemplatesReadOnly.First(temp => temp.Name == "PassageGuide");
			}
		}

		/// <summary>Gets the user's exegetical guide template.</summary>
		/// <remarks>If the user has renamed the default template, this is the title they renamed it to; otherwise this
		/// should be <see cref="ExegeticalGuideTemplate"/>.</remarks>
		public GuideTemplate UserExegeticalGuideTemplate
		{
			get
			{
				VerifyAccess();
				return GetUserGuide(OurResources.ExegeticalGuideUserDefaultTitle, GuideKeyKind.BibleReference,
					ExegeticalGuideTemplate);
			}
		}

		/// <summary>Gets the exegetical guide template.</summary>
		/// <value>The exegetical guide template.</value>
		public GuideTemplate ExegeticalGuideTemplate
		{
			get
			{
				VerifyAccess();
				return m_collTemplatesReadOnly.First(temp => temp.Name == "ExegeticalGuide");
			}
		}


		/// <summary>Gets the user's bible word study guide template.</summary>
		/// <remarks>If the user has renamed the default template, this is the title they renamed it to; otherwise this
		/// should be <see cref="BibleWordStudyTemplate"/>.</remarks>
		public GuideTemplate UserBibleWordStudyTemplate
		{
			get
			{
				VerifyAccess();
				return GetUserGuide(OurResources.BibleWordStudyUserDefaultTitle, GuideKeyKind.Word, BibleWordStudyTemplate);
			}
		}

		/// <summary>Gets the bible word study guide template.</summary>
		/// <value>The bible word study guide template.</value>
		public GuideTemplate BibleWordStudyTemplate
		{
			get
			{
				VerifyAccess();
				return m_collTemplatesReadOnly.First(temp => temp.Name == "BibleWordStudy");
			}
		}


		/// <summary>Gets the user's sermon starter guide template.</summary>
		/// <remarks>If the user has renamed the default template, this is the title they renamed it to; otherwise this
		/// should be <see cref="SermonStarterGuideTemplate"/>.</remarks>
		public GuideTemplate UserSermonStarterGuide
		{
			get
			{
				VerifyAccess();
				return GetUserGuide(OurResources.SermonStarterGuideUserDefaultTitle, GuideKeyKind.SermonTheme,
					SermonStarterGuideTemplate);
			}
		}

		/// <summary>Gets the sermon starter guide.</summary>
		/// <value>The sermon starter guide.</value>
		public GuideTemplate SermonStarterGuideTemplate
		{
			get
			{
				VerifyAccess();
				return m_collTemplatesReadOnly.First(x => x.Name == "SermonStarterGuide");
			}
		}


		/// <summary>Gets the user's topic guide template.</summary>
		/// <remarks>If the user has renamed the default template, this is the title they renamed it to; otherwise this
		/// should be <see cref="TopicGuideTemplate"/>.</remarks>
		public GuideTemplate UserTopicGuide
		{
			get
			{
				VerifyAccess();
				return GetUserGuide(OurResources.TopicGuideUserDefaultTitle, GuideKeyKind.Topic, TopicGuideTemplate);
			}
		}

		/// <summary>Gets the topic guide template.</summary>
		/// <value>The topic guide template.</value>
		public GuideTemplate TopicGuideTemplate
		{
			get
			{
				VerifyAccess();
				return m_collTemplatesReadOnly.First(x => x.Name == "TopicGuide");
			}
		}

		#endregion

		#region public methods

		/// <summary>Registers the section.</summary>
		/// <param name="section">The section.</param>
		/// <exception cref="ArgumentNullException"><paramref name="section"/> is <see langword="null"/>.</exception>
		public void RegisterSection(GuideSection section)
		{
			if (section == null)
				throw new ArgumentNullException("section");
			VerifyAccess();

			// Sections not available under the current license are skipped silently, so they are
			// never registered and never returned by any lookup.
			if (section.IsAvailable(m_licenseManager))
			{
				// Section names must be unique among registered sections; GetSectionByName relies
				// on this, since SingleOrDefault throws on duplicates.
				if (m_registeredSections.Any(s => s.Name == section.Name))
					throw new InvalidOperationException("Sections collection already contains the given section.");

				m_registeredSections.Add(section);
			}
		}

		/// <summary>Registers the template.</summary>
		/// <param name="template">The template.</param>
		/// <exception cref="ArgumentNullException"><paramref name="template"/> is <see langword="null"/>.</exception>
		public void RegisterTemplate(GuideTemplate template)
		{
			RegisterTemplate(template, m_collTemplates.Count);
		}

		/// <summary>Registers the template.</summary>
		/// <param name="template">The template.</param>
		/// <param name="index">The index of the template.</param>
		/// <exception cref="ArgumentNullException"><paramref name="template"/> is <see langword="null"/>.</exception>
		public void RegisterTemplate(GuideTemplate template, Int32 index)
		{
			if (template == null)
				throw new ArgumentNullException("template");
			VerifyAccess();

			// Duplicates are detected by template equality, not by name, so two different template
			// objects with the same name can both be registered; the First lookups by name then
			// return the earlier one.
			if (m_collTemplates.Contains(template))
				throw new InvalidOperationException("Templates collection already contains the given template.");

			// Insert throws ArgumentOutOfRangeException when index is negative or greater than the
			// current count.
			m_collTemplates.Insert(index, template);
		}

		/// <summary>Removes the template.</summary>
		/// <param name="template">The template.</param>
		/// <exception cref="ArgumentNullException"><paramref name="template"/> is <see langword="null"/>.</exception>
		/// <exception cref="InvalidOperationException"><paramref name="template"/> wasn't registered as a template.</exception>
		public void RemoveTemplate(GuideTemplate template)
		{
			if (template == null)
				throw new ArgumentNullException("template");
			VerifyAccess();

			if (!m_collTemplates.Contains(template))
				throw new InvalidOperationException("Templates collection does not contain the given template.");

			m_collTemplates.Remove(template);
			// Dropping the template's active-guide list forgets which guides were open for it; a
			// later ReleaseGuide for that template finds no entry and does nothing.
			m_dictActiveGuides.Remove(template.Name);
		}

		/// <summary>Gets the section by name.</summary>
		/// <param name="strName">The section name.</param>
		/// <returns>
		/// The section of the given name; otherwise <see langword="null"/>, if this class doesn't contain a
		/// section with the given name.
		/// </returns>
		/// <exception cref="InvalidOperationException">
		/// This class contains multiple registered sections with the same name.
		/// </exception>
		public GuideSection GetSectionByName(string strName)
		{
			if (strName == null)
				throw new ArgumentNullException("strName");
			VerifyAccess();

			// Returns null when no section has this name.
			return m_registeredSections.SingleOrDefault(section => section.Name == strName);
		}

		/// <summary>Gets the available sections supporting the guides of the given kind.</summary>
		/// <param name="kind">The kind of guide whose sections are sought.</param>
		/// <returns>The available sections supporting the guides of the given kind.</returns>
		public ReadOnlyCollection<GuideSection> GetSectionsSupportingKind(GuideKeyKind kind)
		{
			// Unlike the other members, this and GetSectionsSupportingKey do not check thread
			// access. Results are ordered by sort title.
			return m_registeredSections.Where(section => section.SupportsKind(kind)).OrderBy(x => x.SortTitle).ToReadOnlyCollection();
		}

		/// <summary>Gets the available sections supporting the given guide.</summary>
		/// <param name="key">The key for the guide whose sections are sought.</param>
		/// <returns>The available sections supporting the given guide.</returns>
		public ReadOnlyCollection<GuideSection> GetSectionsSupportingKey(GuideKey key)
		{
			return m_registeredSections.Where(section => section.SupportsKey(key)).OrderBy(x => x.SortTitle).ToReadOnlyCollection();
		}

		/// <summary>Loads the templates.</summary>
		/// <remarks>This should only be called once since it doesn't clear the collections first.</remarks>
		public void LoadTemplates()
		{
			// Verify thread affinity
			VerifyAccess();

			// Load system templates
			foreach (GuideTemplateData dataTemplate in SystemTemplates.Templates)
			{
				// System templates are registered before user templates, so they come first in the
				// collection and in the user-title lookup.
				RegisterTemplate(GuideTemplate.Create(dataTemplate, this));
			}

			// Load user templates
			foreach (GuideTemplateData dataTemplate in m_guideManager.GetUserTemplates())
			{
				RegisterTemplate(GuideTemplate.Create(dataTemplate, this));
			}
		}

		/// <summary>
		/// Releases the guide manager.
		/// </summary>
		public void Dispose()
		{
			// Only the guide manager is disposed, and the event subscription from the constructor
			// is not removed. After this the field is no longer usable, so later storage calls on
			// this library depend on what DisposableUtility leaves in it.
			DisposableUtility.Dispose(ref m_guideManager);
		}

		#endregion

		#region public utility methods

		/// <summary>Gets the title of the template with the given internal name.</summary>
		/// <param name="strTemplateName">The internal name of the template.</param>
		/// <returns>The title of the template with the given internal name.</returns>
		public string GetTemplateTitle(string strTemplateName)
		{
			// A null name or an unregistered name both yield a null title rather than an
			// exception.
			String strTitle = null;
			if (strTemplateName != null)
			{
				GuideTemplate template = Templates.FirstOrDefault(t => t.Name == strTemplateName);
				if (template != null)
				{
					strTitle = template.Title;
				}
			}
			return strTitle;
		}

		#endregion

		#region internal properties

		/// <summary>Gets the registered sections.</summary>
		/// <value>The registered sections.</value>
		internal ReadOnlyCollection<GuideSection> RegisteredSections
		{
			get
			{
				VerifyAccess();
				return m_registeredSections.AsReadOnly();
			}
		}

		#endregion

		#region internal methods

		/// <summary>Opens the guide.</summary>
		/// <param name="template">The template.</param>
		/// <param name="key">The key.</param>
		/// <param name="preferencesHelper">The <see cref="GuidePreferencesHelper"/>.</param>
		/// <returns>The opened guide, or <see langword="null"/> if the guide is already open.</returns>
		internal GuideDocument OpenGuide(GuideTemplate template, GuideKey key, GuidePreferencesHelper preferencesHelper)
		{
			VerifyAccess();

			if (!m_collTemplates.Any(t => t.Name == template.Name))
				throw new InvalidOperationException("Template is not a registered section.");

			// Check the active guide list; exit with null if the guide is already open
			List<GuideKey> activeGuides = m_dictActiveGuides.GetOrAddValue(template.Name, () => new List<GuideKey>());
			// A guide counts as already open if its key is in the list or is equivalent to an open
			// key under the resource lists; in either case null is returned and the caller must
			// not open a second document for the same guide.
			if (activeGuides.Contains(key) || activeGuides.Any(k => k.IsEquivalentTo(key, m_resourceLists)))
			{
				return null;
			}

			// For word guides, also look for saved guides of related lemmas.
			Func<IEnumerable<GuideKey>> getIntersectingKeys = null;
			WordGuideKey wordGuideKey = key as WordGuideKey;
			// Only word keys with a lemma get related keys; every other key kind, or a lemma with
			// no representative word number, searches by the key alone.
			if (wordGuideKey != null && wordGuideKey.Lemma != null)
			{
				Sytato.DataTypes.DataTypeReference dtrWordNumber =
					LemmaUtility.GetRepresentativeWordNumberForLemma(wordGuideKey.Lemma, m_resourceLists,
						WorkState.ToDo);
				if (dtrWordNumber != null)
				{
					// The related-lemma keys are built lazily; the guide manager runs this query
					// only if it asks for intersecting keys. Lemmas with the same analysis as the
					// requested one are excluded because the requested key already covers them.
					getIntersectingKeys = () =>
						from l in
							LemmaUtility.GetLemmasForRepresentativeWordNumber(wordGuideKey.Lemma.Language, dtrWordNumber,
								m_resourceLists, WorkState.ToDo).Where(l => l.Analysis != wordGuideKey.Lemma.Analysis)
						select (GuideKey)WordGuideKey.Create(l, dtrWordNumber);
				}
			}
			// A saved guide for this template and key, or for a related lemma key, is loaded from
			// its stored XML; when none is found a new empty document is created from the
			// template.
			GuideDocument guide =
				m_guideManager.GetFirstGuideByTemplateAndKey(template.Name, key, getIntersectingKeys)
					.IfNotNull(data => new GuideDocument(data.GuideId, System.Xml.XmlReader.Create(new System.IO.StringReader(data.Xml)), this, preferencesHelper, m_resourceLists))
						?? new GuideDocument(template, key, preferencesHelper, m_resourceLists);

			// The key is taken from the resulting document rather than the argument, so
			// ReleaseGuide must remove that same key; if a loaded guide's key differs from the
			// requested one, the requested key is not what gets tracked.
			activeGuides.Add(guide.Key);
			return guide;
		}

		/// <summary>
		/// Saves the guide.
		/// </summary>
		/// <param name="document">The guide document.</param>
		/// <exception cref="InvalidOperationException">
		/// <paramref name="document"/>'s template has no corresponding registered template.
		/// </exception>
		internal void SaveGuide(GuideDocument document)
		{
			// This check reads the template collection before VerifyAccess runs, so a call from
			// another thread can read the collection before the affinity exception is thrown.
			if (!m_collTemplates.Any(t => t.Name == document.Template.Name))
				throw new InvalidOperationException("Can't save a guide for an unregistered template kind.");
			VerifyAccess();

			// A guide with no sections is deleted from storage instead of being saved, so emptying
			// a guide removes it.
			if (document.Sections.Count != 0)
			{
				m_guideManager.SaveGuide(new GuideDocumentData(
					document.GuideId, document.Key, document.Template.Name, WriteXmlToString(document.Save)));
			}
			else
			{
				m_guideManager.DeleteGuide(document.GuideId);
			}
		}

		/// <summary>Deletes the given template.</summary>
		/// <param name="template">The template to delete.</param>
		/// <remarks>System templates are not deleted.</remarks>
		public void DeleteTemplate(GuideTemplate template)
		{
			// Verify ownership

			VerifyAccess();

			// No-op if it's a system template

			if (template.IsSystem)
			{
				// Deleting a system template is a silent no-op, whereas SaveTemplate throws for
				// one.
				return;
			}

			// Delete the template

			m_guideManager.DeleteTemplate(
				new GuideTemplateData(template.Name, template.IsSystem, null));
		}

		/// <summary>
		/// Gets the saved guides referring to the given key.
		/// </summary>
		/// <param name="key">The saved guide links whose keys are
		/// equivalent to this will be returned.</param>
		/// <returns>
		/// A list of saved guide links matching the given guide key, otherwise an empty list.
		/// </returns>
		public ReadOnlyCollection<GuideLink> GetIntersectingGuideLinks(GuideKey key)
		{
			VerifyAccess();

			// The requested key is always searched; for word keys, keys for other lemmas sharing
			// its representative word number are added, the same set OpenGuide uses to find a
			// saved guide.
			List<GuideKey> intersectingKeys = new List<GuideKey> { key };
			WordGuideKey wordGuideKey = key as WordGuideKey;
			if (wordGuideKey != null && wordGuideKey.Lemma != null)
			{
				Sytato.DataTypes.DataTypeReference dtrWordNumber =
					LemmaUtility.GetRepresentativeWordNumberForLemma(wordGuideKey.Lemma, m_resourceLists,
						WorkState.ToDo);
				if (dtrWordNumber != null)
				{
					intersectingKeys.AddRange(from l in
						LemmaUtility.GetLemmasForRepresentativeWordNumber(wordGuideKey.Lemma.Language, dtrWordNumber,
							m_resourceLists, WorkState.ToDo).Where(l => l.Analysis != wordGuideKey.Lemma.Analysis)
											  select (GuideKey)WordGuideKey.Create(l, dtrWordNumber));
				}
			}

			// Each stored guide's XML is parsed for its title, modified time, template and key;
			// links whose template is no longer registered or whose key can't be loaded are
			// dropped, so the result may hold fewer entries than the store returned.
			return (from GuideDocumentData data
					in m_guideManager.GetIntersectingGuideLinks(
						intersectingKeys.AsReadOnly())
					select data
						into data
						let xeGuide = System.Xml.Linq.XElement.Parse(data.Xml)
						let strTitle = (String)xeGuide.Attribute("title")
						let dtLastModified = DateTimeUtility.ParseIso8601((String)xeGuide.Attribute("modified"))
						let template = xeGuide.Attribute("template").Value.To(strName => Templates.FirstOrDefault(
							t => t.Name == strName))
						let theKey = GuideKeyUtility.LoadKeyFromString(xeGuide.Attribute("key").Value)
						where (template != null) && (theKey != null)
						select new GuideLink(data.GuideId, strTitle, dtLastModified, template, theKey,
							key.Equals(data.Key.ToGuideKey()), m_resourceLists)).ToList().AsReadOnly();
		}

		/// <summary>Gets the guide of the given id.</summary>
		/// <param name="strGuideId">The id of the guide.</param>
		/// <param name="preferencesHelper">The <see cref="GuidePreferencesHelper"/>.</param>
		/// <returns>The document of the given id, or <see langword="null"/> if the document couldn't be found.</returns>
		public GuideDocument GetGuide(string strGuideId, GuidePreferencesHelper preferencesHelper)
		{
			// Unlike the other storage members, this does not check thread access and does not
			// record the guide as open, so a guide loaded here is not protected against being
			// opened twice.
			GuideDocumentData dataGuide = m_guideManager.GetGuideData(strGuideId);
			return dataGuide.IfNotNull(
				d => new GuideDocument(d.GuideId, System.Xml.XmlReader.Create(new System.IO.StringReader(d.Xml)), this, preferencesHelper, m_resourceLists));
		}

		/// <summary>Deletes the guide of the given link.</summary>
		/// <param name="link">The link.</param>
		public void DeleteGuide(GuideLink link)
		{
			VerifyAccess();

			m_guideManager.DeleteGuide(link.GuideId);
		}

		/// <summary>Saves the template.</summary>
		/// <param name="template">The template.</param>
		/// <exception cref="InvalidOperationException">The given template is a system template.</exception>
		/// <remarks>The guide template to be saved must not self-report as being a system template.</remarks>
		internal void SaveTemplate(GuideTemplate template)
		{
			// Verify ownership

			VerifyAccess();

			// Sanity check

			if (template.IsSystem)
			{
				// Only user templates may be written to storage.
				throw new InvalidOperationException();
			}

			// Save the template

			m_guideManager.SaveTemplate(
				new GuideTemplateData(template.Name, template.IsSystem, WriteXmlToString(template.Save)));
		}

		/// <summary>Releases the guide.</summary>
		/// <param name="document">The guide document.</param>
		internal void ReleaseGuide(GuideDocument document)
		{
			VerifyAccess();

			String guideType = document.Template.Name;
			if (m_dictActiveGuides.ContainsKey(guideType))
			{
				// Removal uses the document's key with list equality, matching the key added in
				// OpenGuide; equivalence is not consulted here.
				m_dictActiveGuides[guideType].Remove(document.Key);
			}
		}

		#endregion

		#region private methods

		private GuideTemplate GetUserGuide(string userDefaultTitle, GuideKeyKind keyKind, GuideTemplate defaultTemplate)
		{
			// Matches by kind and a case-insensitive, culture-aware title comparison, so a user
			// template titled with the default title in any casing wins over the built-in
			// template; the first match in collection order is used.
			return m_collTemplatesReadOnly.FirstOrDefault(
				x => x.Kind == keyKind && String.Equals(x.Title, userDefaultTitle, StringComparison.CurrentCultureIgnoreCase)) ??
				defaultTemplate;
		}

		/// <summary>Writes XML using the given action and returns it in a string.</summary>
		/// <param name="fnAction">An action that takes an XML writer.</param>
		/// <returns>The XML.</returns>
		static private String WriteXmlToString(Action<System.Xml.XmlWriter> fnAction)
		{
			// The writer is disposed after its string is read, so the action must finish all
			// writing before this returns.
			using (XmlStringWriter xw = XmlStringWriter.Create())
			{
				fnAction(xw);
				return xw.GetString();
			}
		}

		private void GuideManager_UserTemplateChanged(Object sender, UserGuideTemplateChangedEventArgs e)
		{
			// The guide manager may raise this event on another thread; the handling is queued
			// onto the creating thread's dispatcher so the collections are only touched there. The
			// update runs later, not before this handler returns.
			m_dispatcher.BeginInvoke(() => GuideManager_UserTemplateChangedThreadAffined(e));
		}

		private void GuideManager_UserTemplateChangedThreadAffined(UserGuideTemplateChangedEventArgs e)
		{
			VerifyAccess();

			switch (e.Operation)
			{
				case GuideTemplateChangedOperation.Created:
					// A created user template is appended at the end; RegisterTemplate throws if
					// the same template instance is already registered.
					RegisterTemplate(GuideTemplate.Create(e.Data, this));
					break;
				case GuideTemplateChangedOperation.Modified:
					GuideTemplate templateModified =
						m_collTemplates.FirstOrDefault(template => template.Name == e.Name);
					// Changes for names that are not registered are ignored, so a late event for
					// an already removed template does nothing.
					if (templateModified != null)
						templateModified.UpdateUserTemplate(e.Data);
					break;
				case GuideTemplateChangedOperation.Deleted:
					GuideTemplate templateDeleted =
						m_collTemplates.FirstOrDefault(template => template.Name == e.Name);
					if (templateDeleted != null)
						RemoveTemplate(templateDeleted);
					break;
			}
		}

		void VerifyAccess()
		{
			m_dispatcher.VerifyAccess();
		}

		#endregion
	}
}
