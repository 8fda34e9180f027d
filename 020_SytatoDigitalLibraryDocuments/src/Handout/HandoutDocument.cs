using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Sytato.DataTypes;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	/// <summary>Represents a handout document.</summary>
	public sealed class HandoutDocument : Document
	{
		#region Constants

		/// <summary><see cref="DocumentKind"/> for <see cref="HandoutDocument"/>.</summary>
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind("Handout", dm => new HandoutManager(dm))
		{
			ObsoleteSyncItemTypes = new[] { "Handout" },
		};

		/// <summary>Name of the <see cref="HandoutItems"/> property.</summary>
		public static readonly string HandoutItemsProperty = ExpressionUtility.GetPropertyName<HandoutDocument, ReadOnlyCollection<HandoutItem>>(d => d.HandoutItems);
		/// <summary>Name of the <see cref="Author"/> property.</summary>
		public static readonly string AuthorProperty = ExpressionUtility.GetPropertyName<HandoutDocument, string>(x => x.Author);
		/// <summary>Name of the <see cref="Organization"/> property.</summary>
		public static readonly string OrganizationProperty = ExpressionUtility.GetPropertyName<HandoutDocument, string>(x => x.Organization);
		/// <summary>Name of the <see cref="Date"/> property.</summary>
		public static readonly string DateProperty = ExpressionUtility.GetPropertyName<HandoutDocument, DateTime>(x => x.Date);
		/// <summary>Name of the <see cref="PrintSettings"/> property.</summary>
		public static readonly string PrintSettingsProperty = ExpressionUtility.GetPropertyName<HandoutDocument, HandoutPrintSettings>(x => x.PrintSettings);

		#endregion

		#region Construction

		/// <summary>Initializes a new instance of the <see cref="HandoutDocument"/> class.</summary>
		/// <param name="info">The <see cref="DocumentInfo"/> for the document.</param>
		[FactoryUse("DocumentManager.OpenDocument(String)")]
		public HandoutDocument(DocumentInfo info) : base(info)
		{
			// Starts empty with today's date and default print settings; LoadCore fills it in when
			// stored data has a source.
			m_data = new HandoutData(info.DocumentId, "", "", "", DateTime.Today, Enumerable.Empty<HandoutItem>(), HandoutPrintSettings.Default, Enumerable.Empty<DataTypeReference>());
			m_bSettingDataScope = new Scoped<bool>();
		}

		#endregion

		#region HandoutDocument Members

		/// <summary>Gets the <see cref="HandoutItem"/>s in the document.</summary>
		public ReadOnlyCollection<HandoutItem> HandoutItems => m_data.HandoutItems;

		/// <summary>Gets or sets the author of the document.</summary>
		public string Author
		{
			get
			{
				VerifyNotDisposed();
				return m_data.Author;
			}
			set
			{
				VerifyNotDisposed();
				// Equal values return early so no change event fires and the document is not
				// marked modified; Date and PrintSettings have no such check.
				if (value == m_data.Author)
					return;
				m_data = m_data.SetAuthor(value);
				RaisePropertyChanged(AuthorProperty);
				SetModified();
			}
		}

		/// <summary>Gets or sets the organization of the document.</summary>
		public string Organization
		{
			get
			{
				VerifyNotDisposed();
				return m_data.Organization;
			}
			set
			{
				VerifyNotDisposed();
				if (value == m_data.Organization)
					return;
				m_data = m_data.SetOrganization(value);
				RaisePropertyChanged(OrganizationProperty);
				SetModified();
			}
		}

		/// <summary>Gets or sets the date that appears on the document.</summary>
		public DateTime Date
		{
			get
			{
				VerifyNotDisposed();
				return m_data.Date;
			}
			set
			{
				VerifyNotDisposed();
				m_data = m_data.SetDate(value);
				RaisePropertyChanged(DateProperty);
				SetModified();
			}
		}

		/// <summary>Gets or sets the print settings for the handout.</summary>
		public HandoutPrintSettings PrintSettings
		{
			get
			{
				VerifyNotDisposed();
				return m_data.PrintSettings;
			}
			set
			{
				VerifyNotDisposed();
				m_data = m_data.SetPrintSettings(value);
				RaisePropertyChanged(PrintSettingsProperty);
				SetModified();
			}
		}

		/// <summary>Gets the <see cref="HandoutManager"/>.</summary>
		public HandoutManager HandoutManager => (HandoutManager)Info.DocumentManager.GetDocumentKindManager(HandoutDocument.DocumentKind);

		/// <summary>Adds a <see cref="HandoutItem"/> to the handout.</summary>
		/// <param name="item">The <see cref="HandoutItem"/> to add.</param>
		public void AddItem(HandoutItem item)
		{
			m_data = m_data.AddItem(item);
			RaisePropertyChanged(HandoutItemsProperty);
			SetModified();
		}

		/// <summary>Removes a <see cref="HandoutItem"/> from the handout.</summary>
		/// <param name="item">The <see cref="HandoutItem"/> to remove.</param>
		public void RemoveItem(HandoutItem item)
		{
			var dataNew = m_data.RemoveItem(item);
			// Reference comparison works because HandoutData.RemoveItem returns the same instance
			// when nothing was removed.
			if (dataNew == m_data)
				return;
			m_data = dataNew;
			RaisePropertyChanged(HandoutItemsProperty);
			SetModified();
		}

		/// <summary>Inserts a <see cref="HandoutItem"/> at the specified index in the handout.</summary>
		/// <param name="nIndex">The index at which to add the <see cref="HandoutItem"/>.</param>
		/// <param name="item">The <see cref="HandoutItem"/> to add.</param>
		public void InsertItem(int nIndex, HandoutItem item)
		{
			m_data = m_data.InsertItem(nIndex, item);
			RaisePropertyChanged(HandoutItemsProperty);
			SetModified();
		}

		/// <summary>Moves a <see cref="HandoutItem"/> to a new index.</summary>
		/// <param name="nOriginalIndex">The original index.</param>
		/// <param name="nTargetIndex">The target index.</param>
		public void MoveItem(int nOriginalIndex, int nTargetIndex)
		{
			m_data = m_data.MoveItem(nOriginalIndex, nTargetIndex);
			RaisePropertyChanged(HandoutItemsProperty);
			SetModified();
		}

		/// <summary>Replaces one <see cref="HandoutItem"/> with another.</summary>
		/// <param name="itemOld">The old item.</param>
		/// <param name="itemNew">The new item.</param>
		public void ReplaceItem(HandoutItem itemOld, HandoutItem itemNew)
		{
			m_data = m_data.ReplaceItem(itemOld, itemNew);
			RaisePropertyChanged(HandoutItemsProperty);
			SetModified();
		}

		/// <summary>Gets data for the handout, which is immutable.</summary>
		public HandoutData GetData() => m_data;

		/// <summary>Restores the data for the handout to a snapshot from <see cref="GetData"/>, which must be immutable.</summary>
		public void SetData(HandoutData data)
		{
			// While the scope is true, OnTitleChanged and OnReferencesChanged leave m_data alone,
			// so the snapshot is not overwritten field by field as Title and References are pushed
			// to the base document.
			using (m_bSettingDataScope.SetValue(true))
			{
				// Keeps this document's own id even when the snapshot came from another document.
				m_data = data.SetDocumentId(Info.DocumentId);
				Title = data.Title;
				SetReferences(data.References);
				// Author, organization, date, items and print settings change only through m_data
				// here, so their change events are raised by hand; SetModified is not called.
				RaisePropertyChanged(AuthorProperty, OrganizationProperty, DateProperty, HandoutItemsProperty, PrintSettingsProperty);
			}
		}

		#endregion

		/// <summary>A collection mapping a string label for a <see cref="HandoutItemKind"/> to the <see cref="HandoutItemKind"/> instance.</summary>
		static readonly ReadOnlyDictionary<string, HandoutItemKind> s_dicKinds = DictionaryUtility.AsReadOnly(new[]
		{
			TextExcerptHandoutItem.HandoutItemKind, MediaHandoutItem.HandoutItemKind,
			PeopleHandoutItem.HandoutItemKind, MapHandoutItem.HandoutItemKind, WordFindHandoutItem.HandoutItemKind
		}.ToDictionary(x => x.Name));

		#region Private properties

		/// <summary>The immutable data of the handout.</summary>
		HandoutData m_data;

		/// <summary>Whether we are currently setting our data.</summary>
		readonly Scoped<bool> m_bSettingDataScope;

		#endregion

		#region Private methods

		/// <summary>Called when the <see cref="Document.Title"/> property is set.</summary>
		protected override void OnTitleChanged()
		{
			// Title writes made by SetData are skipped here because m_data already holds the
			// snapshot being restored.
			if (!m_bSettingDataScope.Value && Title != m_data.Title)
				m_data = m_data.SetTitle(Title);
		}

		/// <summary>Called when the <see cref="Document.References"/> property is set.</summary>
		protected override void OnReferencesChanged()
		{
			if (!m_bSettingDataScope.Value)
				m_data = m_data.SetReferences(References);
		}

		/// <summary>Loads the contents of the document, listening to the specified state.</summary>
		/// <param name="state">The document's state.</param>
		protected override void LoadCore(IWorkState state)
		{
			string strTitle, strSource;
			ReadOnlyCollection<DataTypeReference> seqReferences;
			HandoutManager.Load(Info.DocumentId, out strTitle, out strSource, out seqReferences);
			// Empty source means nothing was saved yet; title and references are then left
			// untouched too.
			if (string.IsNullOrEmpty(strSource)) // may be there's data but source has not been set.
				return;

			if (strTitle != null)
				Title = strTitle;
			if (!EnumerableUtility.IsNullOrEmpty(seqReferences))
				SetReferences(seqReferences);
			using (var sr = new System.IO.StringReader(strSource))
			using (var reader = XmlReader.Create(sr))
			{
				reader.MoveToContent();
				XmlUtility.ForEachChildNode(reader, readerChild =>
				{
					switch (readerChild.LocalName)
					{
						case "author":
							Author = readerChild.GetAttribute("value");
							break;

						case "organization":
							Organization = readerChild.GetAttribute("value");
							break;

						case "date":
							// RoundtripKind keeps the DateTimeKind that SaveCore wrote.
							Date = XmlConvert.ToDateTime(readerChild.GetAttribute("value"), XmlDateTimeSerializationMode.RoundtripKind);
							break;

						case "items":
							XmlUtility.ForEachChildNode(readerChild, readerItem =>
							{
								Verify.IsTrue(readerItem.LocalName == "item");
								// The kind attribute must match a name in s_dicKinds; an unknown
								// kind throws KeyNotFoundException.
								var itemKind = s_dicKinds[readerItem.GetAttribute("kind", "")];
								// Items are added to m_data directly, so loading raises no item
								// change events and does not mark the document modified.
								m_data = m_data.AddItem(itemKind.Create(readerItem));
							});
							break;

						case "print-settings":
							// The four print-settings children are read by position and must
							// appear in the same order that SaveCore writes them; any other order
							// fails Verify.
							using (var children = readerChild.ReadChildNodes())
							using (var enumChildren = children.GetEnumerator())
							{
								XmlReader readerProp;

								// Duplexing
								Verify.IsTrue(enumChildren.MoveNext());
								using (readerProp = enumChildren.Current)
								{
									Verify.IsTrue(readerProp.LocalName == "duplexing");
									m_data = m_data.SetPrintSettings(m_data.PrintSettings.SetDuplexing(EnumUtility.Parse<HandoutDuplexing>(readerProp.GetAttribute("value"))));
								}

								// Page size
								Verify.IsTrue(enumChildren.MoveNext());
								using (readerProp = enumChildren.Current)
								{
									Verify.IsTrue(readerProp.LocalName == "page-size");
									m_data = m_data.SetPrintSettings(m_data.PrintSettings.SetPageSize(EnumUtility.Parse<HandoutPageSize>(readerProp.GetAttribute("value"))));
								}

								// Style
								Verify.IsTrue(enumChildren.MoveNext());
								using (readerProp = enumChildren.Current)
								{
									Verify.IsTrue(readerProp.LocalName == "style");
									m_data = m_data.SetPrintSettings(m_data.PrintSettings.SetStyle(EnumUtility.Parse<HandoutPrintStyle>(readerProp.GetAttribute("value"))));
								}

								// Layout name
								Verify.IsTrue(enumChildren.MoveNext());
								using (readerProp = enumChildren.Current)
								{
									Verify.IsTrue(readerProp.LocalName == "layout-name");
									m_data = m_data.SetPrintSettings(m_data.PrintSettings.SetLayoutName(readerProp.GetAttribute("value")));
								}
							}
							break;
					}
				});
			}
		}

		/// <summary>Saves the contents of the document.</summary>
		protected override void SaveCore()
		{
			using (var writer = XmlStringWriter.Create())
			{
				using (writer.WriteScopedElement("handout-document"))
				{
					writer.WriteElement("author", "value", Author);
					writer.WriteElement("organization", "value", Organization);
					writer.WriteElement("date", "value", XmlConvert.ToString(Date, XmlDateTimeSerializationMode.RoundtripKind));
					using (writer.WriteScopedElement("print-settings"))
					{
						writer.WriteElement("duplexing", "value", PrintSettings.Duplexing.ToString());
						writer.WriteElement("page-size", "value", PrintSettings.PageSize.ToString());
						writer.WriteElement("style", "value", PrintSettings.Style.ToString());
						writer.WriteElement("layout-name", "value", PrintSettings.LayoutName);
					}
					using (writer.WriteScopedElement("items"))
					{
						foreach (var item in m_data.HandoutItems)
						{
							using (writer.WriteScopedElement("item", "kind", item.Kind.Name))
								item.Save(writer);
						}
					}
				}
				// Title and references are stored next to the XML and passed back separately by
				// HandoutManager.Load.
				HandoutManager.Save(Info.DocumentId, writer.GetString(), Title, References);
			}
		}

		/// <summary>Called when the document is being indexed and needs to add itself to the index.</summary>
		/// <param name="indexer">The index object to use for creating an <see cref="IDocumentIndexer"/> for the document.  The caller is responsible for disposing this object after Indexes has returned.</param>
		/// <param name="state">The document's state.</param>
		protected override void IndexCore(Indexer indexer, IWorkState state)
		{
			int nWordCount = 0;
			int nWordPosition = 1;

			using (IDocumentIndexer document = indexer.BeginDocument(Info.DocumentId))
			{
				DocumentIndexerUtility.IndexWords(document, Title, Globalization.Culture.Current.LanguageName, "title", ref nWordCount, ref nWordPosition);

				// Cancellation stops item indexing early, but the references below are still
				// indexed.
				foreach (var handoutItem in m_data.HandoutItems.UntilCanceled(state))
					handoutItem.Index(document, ref nWordCount, ref nWordPosition);

				// References from the base document and from m_data are both indexed, so equal
				// references are indexed twice.
				foreach (var reference in ListUtility.EmptyIfNull(References))
					DocumentIndexerUtility.IndexReference(document, reference, "references", ref nWordCount, ref nWordPosition);
				foreach (var reference in ListUtility.EmptyIfNull(m_data.References))
					DocumentIndexerUtility.IndexReference(document, reference, "references", ref nWordCount, ref nWordPosition);
			}
		}

		#endregion
	}
}
