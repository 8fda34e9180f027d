using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Documents;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Windows;


namespace Sytato.DigitalLibrary.Guides
{
	//---------------------------------------------------------------------------
	/// <summary>
	/// Contains all the properties to create a guide. Templates, when created
	/// and saved (by the <see cref="T:GuideLibraryManager"/>) become tied to a
	/// specific <see cref="T:GuideLibrary"/> and their properties cannot be modified.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This is the main class that contains the settings for a given template,
	/// which is typically either user-defined or a system-based template. Each
	/// template belongs to a given <see cref="GuideKeyKind"/> (the type of guide)
	/// and is stored in a library.
	/// </para>
	/// <para>
	/// A template itself is defined by a user name, a user title, and a list of
	/// sections, along with GuideKeyKind. The GuideKeyKind is saved with the
	/// template and is checked when the template is open, so it can be determined
	/// whether a template is unsupported; this allows guide templates from later
	/// versions of the program to exist in earlier version of the program.
	/// </para>
	/// </remarks>
	/// <seealso cref="T:GuideSection"/>
	/// <seealso cref="T:GuideKeyKind"/>
	[ObjectiveCVisible]
	public sealed class GuideTemplate : DataModel
	{
		//_______________________________________________________________________
		private const string c_strName = "name";
		/// <summary>
		/// These attribute names form the saved XML format; renaming any of them stops existing
		/// saved templates from loading their values.
		/// </summary>
		private const string c_strKind = "kind";
		private const string c_strTitle = "title";
		private const string c_strAuthor = "author";
		private const string c_strSections = "sections";

		//_______________________________________________________________________
		/// <summary>
		/// The kind property.
		/// </summary>
		public static readonly string KindProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Kind);

		/// <summary>
		/// The Sections property.
		/// </summary>
		public static readonly string SectionsProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Sections);

		/// <summary>
		/// The title property.
		/// </summary>
		public static readonly string TitleProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Title);

		/// <summary>
		/// The description property.
		/// </summary>
		public static readonly string DescriptionProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Description);

		/// <summary>
		/// The sort title property.
		/// </summary>
		public static readonly string SortTitleProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.SortTitle);

		/// <summary>
		/// The name property.
		/// </summary>
		public static readonly string NameProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Name);

		/// <summary>
		/// The author property.
		/// </summary>
		public static readonly string AuthorProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Author);

		/// <summary>
		/// The library property.
		/// </summary>
		public static readonly string LibraryProperty = ExpressionUtility.GetPropertyName((GuideTemplate x) => x.Library);

		//-----------------------------------------------------------------------
		/// <summary>
		/// Creates a new user template based on the default template for the given
		/// kind of guide.
		/// </summary>
		/// <returns>
		/// A new configurable template which is not yet registered to a <see cref="T:GuideLibrary"/>.
		/// </returns>
		/// <param name="kind">
		/// A valid <see cref="T:GuideKeyKind"/> which represents the type of guide this
		/// template is about. Every template has an associated kind permanently.
		/// </param>
		/// <param name="library">
		/// The <see cref="T:GuideLibrary"/> to which this template will belong.
		/// </param>
		public static GuideTemplate Create(GuideKeyKind kind, GuideLibrary library)
		{
			if (library == null)
				throw new ArgumentNullException("library");
			// The new template gets a fresh name from a new Guid and an empty title, so Title
			// shows the placeholder until one is set.
			return new GuideTemplate(kind, library);
		}
		//-----------------------------------------------------------------------
		/// <summary>
		/// Creates a new user template based on the template given.
		/// </summary>
		/// <returns>
		/// A new configurable template which is not yet registered to a <see cref="T:GuideLibrary"/>.
		/// </returns>
		/// <param name="template">
		/// The source template to use as the basis for the copy
		/// </param>
		public static GuideTemplate Create(GuideTemplate template)
		{
			if (template == null)
				throw new ArgumentNullException();
			// A copy takes its library from the source, and its unique title is checked against
			// that library's existing titles, so a source with no library cannot be copied.
			if (template.Library == null)
				throw new ArgumentException("Template must have already been registered to a guide library.");
			return new GuideTemplate(template);
		}
		//-----------------------------------------------------------------------
		public static GuideTemplate Create(GuideTemplateData data, GuideLibrary library)
		{
			using (StringReader sr = new StringReader(data.Xml))
			using (XmlReader reader = XmlReader.Create(sr))
			{
				// IsSystem comes from the data wrapper, not from the XML, so the same XML loads as
				// a system or user template depending on the caller.
				return new GuideTemplate(reader, library, data.IsSystem);
			}
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the kind of the guide template.
		/// </summary>
		/// <remark>
		/// Each kind of guide must either have no predefined sections, or exactly
		/// one predefined section that has the same kind as the guide template.
		/// </remark>
		public GuideKeyKind Kind
		{
			get
			{
				VerifyAccess();
				return m_kind;
			}
			set
			{
				VerifyAccess();
				SetPropertyField(KindProperty, value, ref m_kind);
			}
		}
		//-----------------------------------------------------------------------
		/// <summary>
		/// Gets the sections of the guide template.
		/// </summary>
		/// <remark>
		/// The main purpose of a guide is to contain a number of sections. These
		/// sections form the meat of the guide, as the properties of the guide
		/// itself only provide metadata.
		/// </remark>
		public ReadOnlyObservableCollection<GuideSection> Sections
		{
			get
			{
				VerifyAccess();
				// GetSections first turns any section XML still pending into section objects, so
				// the read-only wrapper returned here already holds them. It throws for an
				// unsupported template.
				GetSections();
				return m_sectionsReadOnly;
			}
		}

		//_______________________________________________________________________
		/// <summary>
		/// Gets or sets the title of the guide. If the title is unset, this Title
		/// will be a placeholder title.
		/// </summary>
		public string Title
		{
			get
			{
				VerifyAccess();
				// A null or empty title reads as the resource placeholder, so Title is never
				// empty. Save writes the raw field, so the placeholder itself is never stored.
				if (!String.IsNullOrEmpty(m_strTitle))
					return m_strTitle;
				return OurResources.UntitledGuide;
			}
			set
			{
				VerifyAccess();
				// SortTitle is derived from Title, so a change to the title is reported for both
				// properties.
				if (SetPropertyField(TitleProperty, value, ref m_strTitle))
					RaisePropertyChanged(SortTitleProperty);
			}
		}

		//_______________________________________________________________________
		/// <summary>
		/// Gets the description of the guide.
		/// </summary>
		/// <remarks>
		/// The description is not used by the template itself, but is mainly present
		/// so it can be loaded from the definition of a system template, and
		/// displayed for the user's convenience.
		/// </remarks>
		public string Description
		{
			get
			{
				VerifyAccess();
				return m_strDescription;
			}
			private set
			{
				VerifyAccess();
				SetPropertyField(DescriptionProperty, value, ref m_strDescription);
			}
		}

		//_______________________________________________________________________
		/// <summary>
		/// Gets or sets the sort title of the guide. If the title is unset, this
		/// Title will be the same as the regular Title.
		/// </summary>
		public string SortTitle
		{
			get
			{
				VerifyAccess();
				return Title;
			}
		}

		//_______________________________________________________________________
		/// <summary>
		/// Gets or sets the name of the template.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Each template has a name which is used by <see cref="T:GuideLibrary"/> in order
		/// to calculate a path to a template and to quickly look up a template from
		/// a library.
		/// </para>
		/// <para>
		/// Unlike a user title, every name must be unique for a given library. A
		/// system template (described in <see cref="GuideTemplate.IsSystem"/>) is
		/// forced to have a unique name because it uses a special file extension in
		/// the file system.
		/// </para>
		/// </remarks>
		public string Name
		{
			get
			{
				VerifyAccess();
				return m_strName;
			}
			private set
			{
				VerifyAccess();
				SetPropertyField(NameProperty, value, ref m_strName);
			}
		}

		//_______________________________________________________________________
		/// <summary>
		/// Gets or sets the author s of the guide.
		/// </summary>
		/// <remark>
		/// The authors is not used in a template itself, but is embedded in a guide
		/// when it is saved.
		/// </remark>
		public string Author
		{
			get
			{
				VerifyAccess();
				return m_strAuthor;
			}
			private set
			{
				VerifyAccess();
				SetPropertyField(AuthorProperty, value, ref m_strAuthor);
			}
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Gets whether this template is a system template, or a user template.
		/// </summary>
		/// <remark>
		/// <para>
		/// System templates always have some pre-loaded values, are created on the
		/// computer and (occasionally) on the servers, and contain
		/// pseudo-standard types of sections. In addition, system templates may not
		/// be removed or modified, though they may be updated.
		/// </para>
		/// <para>
		/// Although a user can create templates of any type, even using a system
		/// template as the basis, the system templates can never be removed. It's
		/// expected that the user templates be the main customizable way a user
		/// would build their guides.
		/// </para>
		/// </remark>
		public bool IsSystem
		{
			get
			{
				return m_isSystem;
			}
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Gets whether this template was created in a future version of the program,
		/// and hence is not supported in this version.
		/// </summary>
		public bool IsUnsupported
		{
			get
			{
				return m_isUnsupported;
			}
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Gets the <see cref="GuideLibrary"/> this template is registered to. If
		/// the template is not yet registered to a library, this method will return
		/// <b>null</b>.
		/// </summary>
		public GuideLibrary Library
		{
			get
			{
				VerifyAccess();
				return m_library;
			}
		}

		//-----------------------------------------------------------------------
		public void Save(XmlWriter writer)
		{
			VerifyAccess();
			// An unsupported template has no kind, title or sections loaded, so it is never saved.
			Verify.IsFalse(IsUnsupported);

			// Alternating attribute name and value pairs for the root element.
			string[] astrProperties = new string[]
			{
				c_strName, Name,
				c_strKind, m_kind.ToString(),
				c_strTitle, m_strTitle,
				c_strAuthor, Author
			};

			using (XmlWriterUtility.WriteScopedElement(writer, "guide-template", astrProperties))
			{
				using (XmlWriterUtility.WriteScopedElement(writer, c_strSections))
				{
					// Going through Sections loads any pending section XML first, so sections that
					// were never viewed are still written.
					Sections.ForEach(section => section.Save(writer, GuideSectionXmlOptions.ConfigurationOnly));
				}
			}
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Opens a guide of the given GuideKeyKind.
		/// </summary>
		/// <returns>
		/// An instance of <see cref="GuideDocument"/> which represents an active
		/// guide. This method will precalculate the guide asynchronously if it is
		/// not already cached.
		/// </returns>
		/// <param name="key">
		/// The <see cref="GuideKey"/> representing the guide to load. This key must
		/// equal or match closely enough the kind of document. See
		/// <see cref="GuideKey.Kind"/> for more details.
		/// </param>
		/// <remarks>
		/// This method will return an unsaved guide, whose properties and sections
		/// are bound to the template itself. Changes to this guide must be committed
		/// using the <see cref="SaveGuide(GuideDocument)"/> method.
		/// </remarks>
		/// <seealso cref="SaveGuide(GuideDocument)"/>
		/// <seealso cref="GuideLibrary.OpenGuide(GuideTemplate,GuideKey)"/>
		/// <seealso cref="GuideLibrary.SaveGuide(GuideDocument)"/>
		public GuideDocument OpenGuide(GuideKey key, GuidePreferencesHelper preferencesHelper)
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			if (Library == null)
				throw new InvalidOperationException();
			if (key == null)
				throw new ArgumentNullException("key");
			// The key kind must match the template kind exactly; no near match is accepted here.
			if (key.Kind != this.Kind)
				throw new ArgumentException("key");
			return Library.OpenGuide(this, key, preferencesHelper);
		}
		//-----------------------------------------------------------------------
		/// <summary>
		/// Releases a guide given it, meaning the guide may be unloaded from memory
		/// after no more objects are using it.
		/// </summary>
		/// <param name="document">
		/// The <see cref="GuideDocument"/> loaded with this template.
		/// </param>
		/// <remarks>
		/// This method is useful to maintain a more efficient memory profile while
		/// editing guides, enabling documents that aren't being used anymore to
		/// decrease from memory. The cache will usually retain a few recently-used
		/// guides so they don't have to be reloaded, but they are not guaranteed
		/// to be retained if this method is called.
		/// </remarks>
		/// <seealso cref="SaveGuide(GuideDocument)"/>
		/// <seealso cref="OpenGuide(GuideKey)"/>
		/// <seealso cref="GuideLibrary.OpenGuide(GuideTemplate,GuideKey)"/>
		/// <seealso cref="GuideLibrary.SaveGuide(GuideDocument)"/>
		internal void ReleaseGuide(GuideDocument document)
		{
			VerifyAccess();
			Library.ReleaseGuide(document);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Saves the given guide to the library it was opened from.
		/// </summary>
		/// <param name="document">
		/// The <see cref="GuideDocument"/> to save to the library.
		/// </param>
		/// <remarks>
		/// The GuideDocument instance provided will be committed to the database it
		/// was loaded with, and cached (replacing any existing version of the guide
		/// in the cache).
		/// </remarks>
		/// <seealso cref="OpenGuide(GuideKey)"/>
		/// <seealso cref="ReleaseGuide(GuideDocument)"/>
		/// <seealso cref="GuideLibrary.SaveGuide(GuideDocument)"/>
		/// <seealso cref="GuideLibrary.OpenGuide(GuideTemplate,GuideKey)"/>
		public void SaveGuide(GuideDocument document)
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			if (Library == null)
				throw new InvalidOperationException();
			if (document == null)
				throw new ArgumentNullException("document");
			// The cast to object forces a reference comparison, so the document must have been
			// opened from this very instance.
			if ((object) document.Template != this)
				throw new ArgumentException("document");
			Library.SaveGuide(document);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Saves the current values of the guide template to the library. If the
		/// values of the guide do not match the current list of guide templates in
		/// the library, a <see cref="NoSuchGuideTemplateException"/> will be thrown.
		/// </summary>
		public void Save()
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			if (Library == null)
				throw new InvalidOperationException();
			Library.SaveTemplate(this);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Removes a section, given the specified value.
		/// </summary>
		/// <param name="section">
		/// The <see cref="GuideSection"/> instance associated with this guide.
		/// </param>
		public void RemoveSection(GuideSection section)
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			// The sections of a system template are fixed; only user templates can be edited.
			Verify.IsFalse(IsSystem);
			GetSections().Remove(section);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Inserts a section, given the specified value.
		/// </summary>
		public void InsertSection(Int32 index, GuideSection section)
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			Verify.IsFalse(IsSystem);
			GetSections().Insert(index, section);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Removes a section, given the specified index.
		/// </summary>
		public void RemoveSectionAt(Int32 index)
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			Verify.IsFalse(IsSystem);
			GetSections().RemoveAt(index);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Adds a new section to the guide.
		/// </summary>
		/// <param name="section">
		/// The <see cref="GuideSection"/> instance associated with this guide.
		/// </param>
		public void AddSection(GuideSection section)
		{
			VerifyAccess();
			// Only sections that support this template's kind can be added.
			if (!section.SupportsKind(Kind))
				throw new InvalidOperationException("Section does not support the kind associated with this template.");
			GetSections().Add(section);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Removes the specified <see cref="GuideDocument"/> from the library.
		/// </summary>
		/// <remark>
		/// This function permanently removes the given guide document from the
		/// library. All sections which are marked as <see langword="IsGuideOnly"/>
		/// will also be removed from the library.
		/// </remark>
		public void RemoveGuide(GuideDocument guide)
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			if (guide == null)
				throw new ArgumentNullException("guide");
			// Order matters: the sections are cleared first, that empty state is saved to the
			// library, and only then is the guide released from the cache.
			guide.RemoveAllSections();
			SaveGuide(guide);
			ReleaseGuide(guide);
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Updates the user template to the data provided. The data is saved to the
		/// template and the guide returned to you is the updated version.
		/// </summary>
		/// <param name="data">A string and bool containing the Xml and IsSystem properties.</param>
		public void UpdateUserTemplate(GuideTemplateData data)
		{
			// Only user templates are updated in place from XML.
			if (data.IsSystem)
				throw new InvalidOperationException("Template must not be a system template.");
			using (StringReader sr = new StringReader(data.Xml))
			using (XmlReader reader = XmlReader.Create(sr))
			{
				UpdateFromXml(reader);
			}
		}

		//-----------------------------------------------------------------------
		private static string CreateUniqueTitle(string strTitle, IEnumerable<string> seqExistingTitles)
		{
			// Remove leading and trailing white space, and normalize repeated whitespace in between words
			strTitle = UserTitleUtility.NormalizeTitle(strTitle);

			// Collect the existing titles
			HashSet<string> hsExistingTitles = new HashSet<string>(seqExistingTitles.Select(x => UserTitleUtility.NormalizeTitle(x)));

			// Return a new, unique title based on the Title
			return UserTitleUtility.ResolveDuplicateTitle(strTitle, x => hsExistingTitles.Contains(x, new GenericEqualityComparer<string>(UserTitleUtility.AreTitlesEquivalent)));
		}
		//-----------------------------------------------------------------------
		private void UpdateFromXml(XmlReader reader)
		{
			VerifyAccess();

			// MoveToContent skips the declaration and any whitespace, so ReadFrom starts at the
			// root element.
			reader.MoveToContent();
			XNode root = XNode.ReadFrom(reader);
			XElement eldocRoot = (XElement) root;
			if (eldocRoot == null)
				throw new ArgumentException("The given reader does not contain a valid template.", "reader");

			string strName = (String) eldocRoot.Attribute(c_strName);
			if (StringUtility.IsNullOrEmpty(strName))
				throw new ArgumentException("The given reader does not contain a valid template.", "reader");
			// The name is set before the kind is checked, so even an unsupported template keeps a
			// name the library can look it up by.
			Name = strName;

			string strKind = (string) eldocRoot.Attribute(c_strKind);
			GuideKeyKind? eKind = EnumUtility.TryParse<GuideKeyKind>(strKind, CaseSensitivity.CaseInsensitive);
			// An unknown kind string stops loading here. Title, author and sections stay unset,
			// and every member guarded by the unsupported check throws from then on.
			if (!eKind.HasValue)
			{
				// Lock this thing down, we're not supported!
				m_isUnsupported = true;
				return;
			}
			Kind = eKind.Value;

			// With no title attribute, the title falls back to the system template title
			// registered under this name.
			Title = (string) eldocRoot.Attribute(c_strTitle) ?? SystemTemplates.GetTitle(m_strName);
			Description = SystemTemplates.GetDescription(m_strName);
			Author = (string) eldocRoot.Attribute(c_strAuthor) ?? "";
			// New collections replace the old ones, so anything bound to the previous Sections
			// wrapper has to read it again; the property change below reports that.
			m_sections = ObservableCollectionUtility.Create<GuideSection>();
			m_sectionsReadOnly = new ReadOnlyObservableCollection<GuideSection>(m_sections);
			// Sections are kept as raw XML and turned into objects only on first access. A
			// sections element is required; only its section children are read.
			m_listSectionsToLoad = eldocRoot.Element(c_strSections).Elements("section").ToList();
			RaisePropertyChanged(SectionsProperty);
		}
		//-----------------------------------------------------------------------
		/// <summary>
		/// Gets an ObservableCollection representing the sections of this object. If
		/// the template was loaded from Xml, this will load the sections from the
		/// Xml file. Subsequent calls will return that same instance.
		/// </summary>
		/// <returns></returns>
		private ObservableCollection<GuideSection> GetSections()
		{
			VerifyAccess();
			Verify.IsFalse(IsUnsupported);
			// Pending XML is processed once; after that the same collection is returned on every
			// call.
			if (m_listSectionsToLoad != null)
			{
				foreach (XElement el in m_listSectionsToLoad)
				{
					// Each section is resolved by name against the library. A name the library
					// does not know is skipped without error.
					GuideSection section = m_library.GetSectionByName((string) el.Attribute(c_strName));
					if (section != null)
					{
						using (XmlReader sectionReader = el.CreateReader())
						{
							sectionReader.MoveToContent();
							// The library section is copied with this template's XML, so the
							// configuration applies to this template alone.
							m_sections.Add(section.CopyWithXml(sectionReader));
						}
					}
				}
				// Cleared after the loop so that a later call does not add the same sections a
				// second time.
				m_listSectionsToLoad = null;
			}
			return m_sections;
		}

		//_______________________________________________________________________
		private GuideTemplate(GuideTemplate template)
			: this(template.Kind, global::Lorvinix.Documents.Contracts.Guides.GuideTemplateSyncItem.ConvertGuidToId(Guid.NewGuid()), template!.m_library, false, template.GetSections(),
				CreateUniqueTitle(
					String.Format(OurResources.GuideTemplateCopyOf, template.Title),
					template!.m_library!.Templates.Select(t => t.Title)), "")
		{ }

		private GuideTemplate(GuideKeyKind kind, GuideLibrary library)
			: this(kind, global::Lorvinix.Documents.Contracts.Guides.GuideTemplateSyncItem.ConvertGuidToId(Guid.NewGuid()), library, false, ObservableCollectionUtility.Create<GuideSection>(), "", OurResources.GuideUnknownAuthor)
		{ }

		/// <summary>
		/// When the kind is unknown, UpdateFromXml returns early, and these empty collections are
		/// the ones that remain.
		/// </summary>
		private GuideTemplate(XmlReader reader, GuideLibrary library, bool isSystem)
		{
			m_isSystem = isSystem;
			m_library = library;
			m_sections = ObservableCollectionUtility.Create<GuideSection>();
			m_sectionsReadOnly = new ReadOnlyObservableCollection<GuideSection>(m_sections);
			UpdateFromXml(reader);
		}

		/// <summary>
		/// The sections collection is stored as passed, not copied; the copy constructor passes the
		/// source template's own collection.
		/// </summary>
		private GuideTemplate(GuideKeyKind kind, string name, GuideLibrary library, bool isSystem, ObservableCollection<GuideSection> sections, string title, string author)
		{
			m_kind = kind;
			m_strName = name;
			m_library = library;
			m_isSystem = isSystem;
			m_sections = sections;
			m_sectionsReadOnly = new ReadOnlyObservableCollection<GuideSection>(m_sections);
			m_strTitle = title;
			m_strAuthor = author;
		}

		//_______________________________________________________________________
		private string m_strName, m_strAuthor, m_strDescription;
		private string m_strTitle;
		private readonly bool m_isSystem;
		private bool m_isUnsupported;
		private GuideKeyKind m_kind;
		private readonly GuideLibrary m_library;
		/// <summary>
		/// Holds section XML that has not been loaded yet; it is null once loading is done or when
		/// there was nothing to load.
		/// </summary>
		private List<XElement>? m_listSectionsToLoad;
		private ObservableCollection<GuideSection>? m_sections;
		private ReadOnlyObservableCollection<GuideSection>? m_sectionsReadOnly;
	}
}
