/*
 * Holds a study document: a template resource id, a key, an ordered list of study items and the
 * names of expanded items. LoadCore parses the XML text that StudyDocumentManager stores for this
 * document id into these fields, and SaveCore writes the same element layout back through
 * UpdateContent. IndexCore passes the title and every note to the search indexer. Items added
 * through AddStudyItemData are watched, so any change to an item marks the document modified and
 * reapplies the title given to SetDocumentTitle. ImportantWordItemData and
 * StudyImportantWordsContainerData are fixed holders for an item's important-words section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Sytato.Globalization;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Study
{
	public sealed class StudyDocument : Document
	{
		#region Construction

		/// <summary>
		/// The factory lambda gives each document manager its own StudyDocumentManager, and the
		/// private StudyDocumentManager property later looks that instance up again by this same
		/// kind.
		/// </summary>
		public static readonly DocumentKind DocumentKind =
			new StandardDocumentKind("StudyDocument", dm => new StudyDocumentManager(dm))
			{
				CommerceId = "{3AE56219-1E9C-4BAA-9F48-A3EDCAFDD910}"
			};

		public StudyDocument(DocumentInfo info)
			: base(info)
		{
			m_listStudyItemData = new List<StudyItemData>();
			// The read-only view wraps the private list, which stays the only mutable store of
			// items.
			m_collStudyItemData = m_listStudyItemData.AsReadOnly();
		}

		#endregion

		#region Properties

		public string StudyTemplateResourceId
		{
			get
			{
				VerifyNotDisposed();
				return m_strStudyTemplateResourceId;
			}
			set
			{
				VerifyNotDisposed();
				// A changed value marks the document modified only once Key is non-null, so while
				// no key has been set the value is stored and reported but the document stays
				// unmodified.
				if (SetPropertyField(StudyTemplateResourceIdProperty, value, ref m_strStudyTemplateResourceId))
				{
					// Don't track changes while loading.
					if (m_strKey != null)	// Most likely value is only set while loading.
						SetModified();
				}
			}
		}

		public string Key
		{
			get
			{
				VerifyNotDisposed();
				return m_strKey;
			}
			set
			{
				VerifyNotDisposed();
				// Unlike the other setters, any change to Key marks the document modified,
				// including the first change away from null.
				if (SetPropertyField(KeyProperty, value, ref m_strKey))
					SetModified();
			}
		}

		public ReadOnlyCollection<string> ExpandedItems
		{
			get
			{
				VerifyNotDisposed();
				return m_collExpandedItems;
			}
			// Only SetExpandedItems reaches this setter, and it always passes a fresh copy.
			private set
			{
				VerifyNotDisposed();
				if (SetPropertyField(ExpandedItemsProperty, value, ref m_collExpandedItems))
				{
					// Don't track changes while loading.
					if (m_strKey != null)	// Most likely value is only set while loading.
						SetModified();
				}
			}
		}

		public ReadOnlyCollection<StudyItemData> StudyItemData
		{
			get
			{
				VerifyNotDisposed();
				return m_collStudyItemData;
			}
		}

		#endregion

		/// <summary>
		/// The title is only stored here; it is applied to Title when an item raises
		/// PropertyChanged, and if this was never called that handler sets Title to null.
		/// </summary>
		public void SetDocumentTitle(string strTitle)
		{
			m_strUnsavedDocumentTitle = strTitle;
		}

		/// <summary>
		/// Subscribing before the add means every item in the list, including those read by
		/// LoadCore, reports its changes to StudyItemData_PropertyChanged; adding an item does not
		/// itself mark the document modified.
		/// </summary>
		public void AddStudyItemData(StudyItemData studyItemData)
		{
			studyItemData.PropertyChanged += StudyItemData_PropertyChanged;
			m_listStudyItemData.Add(studyItemData);
			m_collStudyItemData = m_listStudyItemData.AsReadOnly();
		}

		public void SetExpandedItems(IEnumerable<string> seqExpandedItems)
		{
			// ToList copies the sequence, so later changes to the caller's source do not reach the
			// document.
			ExpandedItems = seqExpandedItems.ToList().AsReadOnly();
		}

		/// <summary>
		/// Walks the items in order, adding each item's text length to the title length, and
		/// returns the first item whose running end reaches the offset. With a title of 5 and item
		/// lengths 10 and 20, offset 12 stops at the first item (15 &gt;= 12) and offset 40 runs
		/// past the total of 35 and returns the last item; with no items the result is null.
		/// </summary>
		public StudyItemData FindItemAtOffset(int nIndexedOffset)
		{
			int nLength = Title.Length;
			StudyItemData itemData = null;
			for (int i = 0; i < m_listStudyItemData.Count; i++)
			{
				itemData = m_listStudyItemData[i];

				nLength += GetTextLength(itemData);
				if (nLength >= nIndexedOffset)
					break;
			}

			return itemData;
		}

		#region implementation

		private StudyDocumentManager StudyDocumentManager
		{
			get { return (StudyDocumentManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
		}

		protected override void LoadCore(IWorkState state)
		{
			// Null or empty content leaves every field at its default.
			string strContent = StudyDocumentManager.LoadContent(Info.DocumentId);
			if (String.IsNullOrEmpty(strContent))
				return;

			using (var stringReader = new StringReader(strContent))
			using (XmlReader reader = XmlReader.Create(stringReader))
			{
				reader.MoveToContent();
				// Children of the root are handled by local name, and any element not listed here
				// is skipped.
				XmlUtility.ForEachChildNode(reader, readerChild =>
				{
					switch (readerChild.LocalName)
					{
						case "resource-id":
							// Fields are assigned directly rather than through the setters, so
							// loading raises no change notifications and does not mark the
							// document modified.
							m_strStudyTemplateResourceId = readerChild.GetAttribute("value");
							break;
						case "key":
							m_strKey = readerChild.GetAttribute("value");
							break;
						case "studyitem-data":
							XmlUtility.ForEachChildNode(readerChild, readerStudyItem =>
							{
								var strName = readerStudyItem.GetAttribute("name");
								var itemData = new StudyItemData(strName);
								XmlUtility.ForEachChildNode(readerStudyItem,
									readerStudyItemChild =>
									{
										switch (readerStudyItemChild.LocalName)
										{
											case "note":
												itemData.SetNotes(DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(readerStudyItemChild));
												break;
											case "article-links":
												var listLinks = new List<StudyResourceLink>();
												XmlUtility.ForEachChildNode(readerStudyItemChild, link =>
												{
													// GetAttribute yields null for a missing attribute,
													// so a link can hold null values.
													listLinks.Add(
														new StudyResourceLink(
															link.GetAttribute("title"),
															link.GetAttribute("resource-id"),
															link.GetAttribute("position")));
												});
												itemData.SetResourceLinks(listLinks);
												break;
											case "rich-text":
												itemData.SetItemRichText(DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(readerStudyItemChild));
												break;
											case "sentence-diagrams":
												var listDocumentInfos = new List<DocumentInfo>();
												XmlUtility.ForEachChildNode(readerStudyItemChild, info =>
												{
													listDocumentInfos.Add(StudyDocumentManager.GetDocumentInfo(info.GetAttribute("id")));
												});
												// Ids that GetDocumentInfo cannot resolve are
												// filtered out before the infos are set.
												itemData.SetDocumentInfos(listDocumentInfos.WhereNotNull());
												break;
											case "important-words":
												var strType = readerStudyItemChild.GetAttribute("type");
												var listImportantWords = new List<ImportantWordItemData>();
												XmlUtility.ForEachChildNode(readerStudyItemChild, word =>
												{
													var strWord = word.GetAttribute("word");
													// The "note" attribute written by SaveCore is not
													// read; the note is always taken from the child note
													// element, and an empty note comes back as an empty list.
													ReadOnlyCollection<RichTextElement> richTextNote = null;
													XmlUtility.ForEachChildNode(word, readerWordChild =>
													{
														if (readerWordChild.LocalName == "note")
															richTextNote = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(readerWordChild);
													});
													listImportantWords.Add(new ImportantWordItemData(strWord, richTextNote));
												});
												// The element's type attribute becomes the
												// container's Name, matching what SaveCore writes.
												itemData.StudyImportantWordsContainerData = new StudyImportantWordsContainerData(strType, listImportantWords);
												break;
										}
									});
								// Items go through AddStudyItemData so they are watched, and they
								// keep file order, which FindItemAtOffset depends on.
								AddStudyItemData(itemData);
							});
							break;
						case "expanded-items":
							// Replaces the default empty collection with the names in file order.
							m_collExpandedItems = XmlUtility.SelectChildNodes(readerChild, readerExpandedItem =>
							{
								return readerExpandedItem.GetAttribute("name");
							}).ToList().AsReadOnly();
							break;
					}
				});
			}
		}

		protected override void SaveCore()
		{
			// The XML is built in memory and only handed to the manager after both writer scopes
			// have closed, so the string is complete.
			var sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
			using (writer.WriteScopedElement("study-document"))
			{
				// Null fields are left out, and on load their absence leaves the field null again.
				if (m_strStudyTemplateResourceId != null)
					writer.WriteElement("resource-id", new[] { "value", m_strStudyTemplateResourceId });
				if (m_strKey != null)
					writer.WriteElement("key", new[] { "value", m_strKey });
				// The constructor always sets this collection, so the studyitem-data element is
				// always written, even when empty.
				if (m_collStudyItemData != null)
				{
					using (writer.WriteScopedElement("studyitem-data"))
					{
						foreach (StudyItemData studyItemData in m_collStudyItemData)
						{
							using (writer.WriteScopedElement("item", "name", studyItemData.Name))
							{
								if (studyItemData.Notes != null)
								{
									using (writer.WriteScopedElement("note"))
										DigitalLibraryRichText.Serializer.WriteRichTextToXml(studyItemData.Notes, writer);
								}
								if (studyItemData.ResourceLinks != null)
								{
									using (writer.WriteScopedElement("article-links"))
									{
										foreach (StudyResourceLink resourceLink in studyItemData.ResourceLinks)
										{
											writer.WriteElement("link", "title", resourceLink.Title, "resource-id", resourceLink.ResourceId, "position", resourceLink.Position);
										}
									}
								}
								if (studyItemData.ItemRichText != null)
								{
									using (writer.WriteScopedElement("rich-text"))
										DigitalLibraryRichText.Serializer.WriteRichTextToXml(studyItemData.ItemRichText, writer);
								}

								if (studyItemData.DocumentInfos != null)
								{
									using (writer.WriteScopedElement("sentence-diagrams"))
									{
										foreach (DocumentInfo info in studyItemData.DocumentInfos)
										{
											writer.WriteElement("info", "id", info.DocumentId);
										}
									}
								}

								if (studyItemData.StudyImportantWordsContainerData != null)
								{
									using (writer.WriteScopedElement("important-words", "type", studyItemData.StudyImportantWordsContainerData.Name))
									{
										foreach (ImportantWordItemData importantWordItemData in studyItemData.StudyImportantWordsContainerData.Data)
										{
											// The note flag is written as an attribute, while the
											// note element is written for every word, even when
											// its note is empty.
											var bNote = importantWordItemData.RichTextNote.Count != 0;
											using (writer.WriteScopedElement("important-word", "word", importantWordItemData.Item, "note", bNote ? bool.TrueString : bool.FalseString))
											{
												using (writer.WriteScopedElement("note"))
													DigitalLibraryRichText.Serializer.WriteRichTextToXml(importantWordItemData.RichTextNote, writer);
											}
										}
									}
								}
							}
						}
					}
				}
				// The field starts empty and every assignment produces a list, so this element is
				// always written.
				if (m_collExpandedItems != null)
				{
					using (writer.WriteScopedElement("expanded-items"))
					{
						foreach (string strExpandedItem in m_collExpandedItems)
						{
							writer.WriteElement("item", "name", strExpandedItem);
						}
					}
				}
			}
			// Reached after the writer has been disposed, which flushes it into the StringBuilder.
			StudyDocumentManager.UpdateContent(Info.DocumentId, sb.ToString());
		}

		/// <summary>
		/// The word and position counters are passed by reference throughout, so numbering
		/// continues from the title into every note. Only the title ("title") and the item and
		/// important-word notes ("note") are indexed; item rich text and resource links are not.
		/// </summary>
		protected override void IndexCore(Indexer indexer, IWorkState state)
		{
			int nWord = 0;
			int nPosition = 1;

			const string strTitle = "title";
			const string strNote = "note";

			// The current culture's language is applied to all indexed text.
			LanguageName langName = Culture.Current.LanguageName;
			using (IDocumentIndexer documentIndexer = indexer.BeginDocument(Info.DocumentId))
			{
				documentIndexer.IndexWords(Title, langName, strTitle, ref nWord, ref nPosition);
				// The item loop runs through UntilCanceled with the work state.
				foreach (StudyItemData studyItemData in m_listStudyItemData.UntilCanceled(state))
				{
					if (studyItemData.Notes != null)
						DocumentImplUtility.IndexRichText(documentIndexer, studyItemData.Notes, langName, strNote, ref nWord, ref nPosition, state);
					if (studyItemData.StudyImportantWordsContainerData != null)
					{
						foreach (ImportantWordItemData importantWordItemData in studyItemData.StudyImportantWordsContainerData.Data)
							DocumentImplUtility.IndexRichText(documentIndexer, importantWordItemData.RichTextNote, langName, strNote, ref nWord, ref nPosition, state);
					}
				}
			}
		}

		/// <summary>
		/// Counts the characters of text runs plus the string form of each non-null resource link
		/// reference, first in the item text and then in the notes; other rich text elements add
		/// nothing. A run "abc" and a link whose reference prints as seven characters give 10.
		/// </summary>
		private static int GetTextLength(StudyItemData data)
		{
			int nCount = 0;
			if (data.ItemRichText != null)
			{
				nCount += data.ItemRichText.OfType<RichTextRun>().Select(r => r.Text.Length).Sum();
				nCount += data.ItemRichText.OfType<RichTextResourceLink>().Where(r => r.Reference != null).Select(r => r.Reference.ToString().Length).Sum();
			}

			if (data.Notes != null)
			{
				nCount += data.Notes.OfType<RichTextRun>().Select(r => r.Text.Length).Sum();
				nCount += data.Notes.OfType<RichTextResourceLink>().Where(r => r.Reference != null).Select(r => r.Reference.ToString().Length).Sum();
			}

			return nCount;
		}

		/// <summary>
		/// Any property change on any item marks the document modified and reassigns Title from the
		/// stored unsaved title.
		/// </summary>
		private void StudyItemData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SetModified();
			// Always explictly set the title that we have stored while loading so that it doesn't get overwritten.
			Title = m_strUnsavedDocumentTitle;
		}

		#endregion

		/// <summary>
		/// These names are the keys passed to SetPropertyField by the matching setters.
		/// </summary>
		public static readonly string StudyTemplateResourceIdProperty = ExpressionUtility.GetPropertyName((StudyDocument x) => x.StudyTemplateResourceId);
		public static readonly string KeyProperty = ExpressionUtility.GetPropertyName((StudyDocument x) => x.Key);
		public static readonly string ExpandedItemsProperty = ExpressionUtility.GetPropertyName((StudyDocument x) => x.ExpandedItems);

		private readonly List<StudyItemData> m_listStudyItemData;
		private ReadOnlyCollection<StudyItemData> m_collStudyItemData;

		private string m_strStudyTemplateResourceId;

		private string m_strKey;

		/// <summary>
		/// Set only by SetDocumentTitle and read only by StudyItemData_PropertyChanged.
		/// </summary>
		private string m_strUnsavedDocumentTitle;
		/// <summary>
		/// Starts as an empty collection so the getter and SaveCore do not see null before a load.
		/// </summary>
		private ReadOnlyCollection<string> m_collExpandedItems = ListUtility.CreateReadOnlyCollection<string>();
	}

	/// <summary>
	/// An important word and its note, fixed at construction; a null note becomes an empty
	/// collection, so SaveCore's Count check and IndexCore never meet null.
	/// </summary>
	public class ImportantWordItemData
	{
		#region Constructor

		public ImportantWordItemData(string strItem, IEnumerable<RichTextElement> seqRichTextNote)
		{
			m_strItem = strItem;
			m_collRichTextNote = seqRichTextNote.IfNotNull(note => note.ToList().AsReadOnly(), ListUtility.CreateReadOnlyCollection<RichTextElement>());
		}

		#endregion

		#region Properties

		public string Item
		{
			get { return m_strItem; }
		}

		public ReadOnlyCollection<RichTextElement> RichTextNote
		{
			get { return m_collRichTextNote; }
		}

		#endregion

		private readonly string m_strItem;
		private readonly ReadOnlyCollection<RichTextElement> m_collRichTextNote;
	}

	public sealed class StudyImportantWordsContainerData
	{
		#region Constructor

		/// <summary>
		/// ToList copies the words, and a null sequence throws.
		/// </summary>
		public StudyImportantWordsContainerData(string strName, IEnumerable<ImportantWordItemData> seqData)
		{
			m_strName = strName;
			m_collData = seqData.ToList().AsReadOnly();
		}

		#endregion

		#region Properties

		public string Name
		{
			get { return m_strName; }
		}

		public ReadOnlyCollection<ImportantWordItemData> Data
		{
			get { return m_collData; }
		}

		#endregion

		private readonly string m_strName;
		private readonly ReadOnlyCollection<ImportantWordItemData> m_collData;
	}
}
