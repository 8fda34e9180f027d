/*
 * Wraps one interlinear document and forwards its operations to the shared InterlinearManager for
 * its kind. LoadCore turns the document id into a lower-case, no-dash Guid string, the external
 * id, and loads the document into the manager under that id. After that, most members call
 * VerifyIsLoaded and then pass the external id, or a value, segment, note or line id, to the
 * matching manager method. Preference setters read the full preferences, change one field and
 * write them back. Saving pushes only the title; indexing adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Globalization;
using Lorvinix.Documents.Contracts;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.RichText;
using Sytato.SearchEngine;
namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	public class InterlinearDocument : Document
	{
		/// <summary>
		/// The manager is resolved once in the constructor from the document manager, so each
		/// document of this kind uses the manager that its DocumentManager holds for DocumentKind.
		/// </summary>
		private readonly InterlinearManager m_interlinearManager;

		/// <summary>
		/// The DocumentId is stored as a lower-case no-dash Guid in external sources.
		/// </summary>
		/// <remarks>
		/// Not null if <see cref="m_isLoaded"/> is true.
		/// </remarks>
		private string m_externalId;

		/// <summary>
		/// This lock guards only the one-time load in LoadCore; the forwarding methods do not take
		/// it.
		/// </summary>
		private readonly object m_loadLock = new object();
		/// <summary>
		/// This flag is set only after m_externalId is assigned and the manager has loaded the
		/// document, so VerifyIsLoaded passing means the external id is ready.
		/// </summary>
		private bool m_isLoaded;

		/// <summary>
		/// The kind's factory delegate builds an InterlinearManager for a DocumentManager, and the
		/// constructor's cast depends on that type.
		/// </summary>
		public static readonly DocumentKind DocumentKind = new StandardDocumentKind("Interlinear",
			delegate(DocumentManager documentManager) { return new InterlinearManager(documentManager); })
		{
			CommerceId = "FEATURE:INTERLINEAR-DOCUMENT",
			ObsoleteSyncItemTypes = new[] { "Interlinear" },
		};

		public InterlinearDocument(DocumentInfo info)
			: base(info)
		{
			// The cast throws if the manager registered for DocumentKind is not an
			// InterlinearManager.
			m_interlinearManager = (InterlinearManager)info.DocumentManager.GetDocumentKindManager(DocumentKind);
		}

		/// <summary>
		/// Gets the <see cref="InterlinearManager"/> that this document is using.
		/// </summary>
		public InterlinearManager InterlinearManager { get { return m_interlinearManager; } }

		/// <summary>
		/// This is the raw DocumentId, not the Guid-formatted m_externalId that the manager calls
		/// use.
		/// </summary>
		public string Id { get { return Info.DocumentId; } }

		public void GetDocumentInfo(out string resourceId, out ReadOnlyCollection<DataTypeReference> references, out bool isStarted)
		{
			VerifyIsLoaded();
			m_interlinearManager.GetDocumentInfo(m_externalId, out resourceId, out references, out isStarted);
		}

		public InterlinearPreferences GetPreferences()
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetPreferences(m_externalId);
		}

		public void SetLineDisplayPreferences(ReadOnlyCollection<InterlinearLineDisplayPreference> lineDisplayPreferences)
		{
			VerifyIsLoaded();

			// Preferences are read fresh and written back whole, so fields this call does not
			// touch keep their stored values.
			var prefs = m_interlinearManager.GetPreferences(m_externalId);
			prefs.LineDisplayPreferences = lineDisplayPreferences;
			m_interlinearManager.SetPreferences(m_externalId, prefs);
		}

		public void SetFirstWordNumberInCurrentFragment(WordNumberReference firstWordNumberInCurrentFragment)
		{
			VerifyIsLoaded();

			var prefs = m_interlinearManager.GetPreferences(m_externalId);
			// The word number is stored in preferences as the string from SaveToString, not as the
			// reference object.
			prefs.FirstWordNumberInCurrentFragment = firstWordNumberInCurrentFragment.SaveToString();
			m_interlinearManager.SetPreferences(m_externalId, prefs);
		}

		public void SetShowSuggestionsPanePreference(bool showSuggestionsPane)
		{
			VerifyIsLoaded();

			var prefs = m_interlinearManager.GetPreferences(m_externalId);
			prefs.ShowSuggestionsPane = showSuggestionsPane;
			m_interlinearManager.SetPreferences(m_externalId, prefs);
		}

		/// <summary>
		/// Gets the line criteria for the document.
		/// </summary>
		public ReadOnlyCollection<InterlinearDocumentLineInfo> GetLineInfos()
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetLineInfos(m_externalId);
		}

		/// <summary>
		/// Fragments are keyed by the word number of their first word.
		/// </summary>
		public InterlinearStatus GetFragmentStatus(WordNumberReference firstWordNumberInFragment)
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetFragmentStatus(m_externalId, firstWordNumberInFragment);
		}

		public void SetFragmentStatus(WordNumberReference firstWordNumberInFragment, InterlinearStatus status)
		{
			VerifyIsLoaded();
			m_interlinearManager.SetFragmentStatus(m_externalId, firstWordNumberInFragment, status);
		}

		public ReadOnlyDictionary<WordNumberReference, ReadOnlyCollection<InterlinearDocumentSegmentData>> GetSegmentDatas(
			ReadOnlyCollection<WordNumberReference> wordNumbers, ReadOnlyCollection<InterlinearDocumentLineInfo> selectedDocumentLines, IWorkState state)
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetSegmentDatas(m_externalId, wordNumbers, selectedDocumentLines, state);
		}

		public ReadOnlyCollection<LemmaReference> GetLemmas(WordNumberReference wordNumber)
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetLemmas(m_externalId, wordNumber);
		}

		/// <summary>
		/// Gets a collection of <see cref="WordNumberReference"/>s which have a segment data with a matching (regardless of fold type) value.
		/// </summary>
		public ReadOnlyCollection<WordNumberReference> GetWordNumbersWithMatchingValues(WordNumberReference wordNumber, int lineId, CaseSensitivity caseSensitivity,
			ReadOnlyCollection<StringFolding> stringFoldings, IWorkState state)
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetWordNumbersWithMatchingValues(m_externalId, wordNumber, lineId, caseSensitivity, stringFoldings, state);
		}

		/// <summary>
		/// Gets a collection of <see cref="WordNumberReference"/>s which have no segment data.
		/// </summary>
		public ReadOnlyCollection<WordNumberReference> GetWordNumbersWithoutValues(ReadOnlyCollection<WordNumberReference> wordNumbers, int lineId)
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetWordNumbersWithoutValues(m_externalId, wordNumbers, lineId);
		}

		public ReadOnlyCollection<InterlinearCountedValue> GetCountedValues(ReadOnlyCollection<WordNumberReference> wordNumbers, int lineId, IWorkState state)
		{
			VerifyIsLoaded();
			return m_interlinearManager.GetCountedValues(m_externalId, wordNumbers, lineId, state);
		}

		public void SetResource(InterlinearDatabaseResource resource)
		{
			// Like the other setters, this needs a prior load, because the manager call is keyed
			// by the external id that LoadCore assigns.
			VerifyIsLoaded();
			m_interlinearManager.SetResource(m_externalId, resource);
		}

		/// <summary>
		/// Sets a collection of <see cref="DataTypeReference"/>s which comprise the reference ranges of the interlinear.
		/// </summary>
		/// <remarks>
		/// All references for the current interlinear document will be destroyed and replaced with those specified in
		/// <paramref name="references"/>.
		/// </remarks>
		public void SetReferenceRanges(ReadOnlyCollection<DataTypeReference> references)
		{
			VerifyIsLoaded();
			// Per the remarks above, this replaces every stored reference range for the document
			// rather than merging.
			m_interlinearManager.SetReferenceRanges(m_externalId, references);
		}

		public void SetIsStarted()
		{
			VerifyIsLoaded();
			m_interlinearManager.SetIsStarted(m_externalId);
		}

		/// <summary>
		/// The returned long is the value id that DeleteSegmentData and EditSegmentData take later.
		/// </summary>
		public long CreateSegmentData(WordNumberReference wordNumber, int lineId, string value, string foldedValue)
		{
			VerifyIsLoaded();
			return m_interlinearManager.CreateSegmentData(m_externalId, wordNumber, lineId, value, foldedValue);
		}

		public void DeleteSegmentData(long valueId)
		{
			VerifyIsLoaded();
			// Only the value id reaches the manager here; the external id is not passed, and the
			// same holds for edits and for note and line edits or deletions.
			m_interlinearManager.DeleteSegmentData(valueId);
		}

		public void EditSegmentData(long valueId, string value, string foldedValue)
		{
			VerifyIsLoaded();
			m_interlinearManager.EditSegmentData(valueId, value, foldedValue);
		}

		public void CreateMergedSegmentDatas(int lineId, WordNumberReference startSegmentWordNumber, ReadOnlyCollection<WordNumberReference> wordNumbers)
		{
			VerifyIsLoaded();
			m_interlinearManager.CreateMergedSegmentDatas(m_externalId, lineId, startSegmentWordNumber, wordNumbers);
		}

		public void DeleteMergedSegmentDatas(int lineId, WordNumberReference startSegmentWordNumber, out ReadOnlyCollection<WordNumberReference> formerlyMergedWordNumbers)
		{
			VerifyIsLoaded();
			// Unlike CreateMergedSegmentDatas, this passes no external id. The word numbers that
			// had been merged come back through the out parameter.
			m_interlinearManager.DeleteMergedSegmentDatas(lineId, startSegmentWordNumber, out formerlyMergedWordNumbers);
		}

		public void CreateNote(WordNumberReference wordNumber, int lineId, ReadOnlyCollection<RichTextElement> value)
		{
			VerifyIsLoaded();
			m_interlinearManager.CreateNote(m_externalId, wordNumber, lineId, value);
		}

		public void EditNote(long noteId, ReadOnlyCollection<RichTextElement> value)
		{
			VerifyIsLoaded();
			m_interlinearManager.EditNote(noteId, value);
		}

		public void DeleteNote(long noteId)
		{
			VerifyIsLoaded();
			m_interlinearManager.DeleteNote(noteId);
		}

		public void CreateLine(string name, InterlinearLineKind kind, string language, string dataTypeName,
			ReadOnlyCollection<string> listValues, string glossSource, int? suggestLineId, string suggestResourceLineName,
			ReadOnlyCollection<string> suggestFoldings, string regex, bool? mustCompleteAllWords, int? completeLineId, string completeResourceLineName,
			int? completeOccurrenceCount, InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery)
		{
			VerifyIsLoaded();
			m_interlinearManager.CreateLine(m_externalId, name, kind, language, dataTypeName,
				listValues, glossSource, suggestLineId, suggestResourceLineName, suggestFoldings, regex, mustCompleteAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery);
		}

		public void DeleteLine(int lineId)
		{
			VerifyIsLoaded();
			m_interlinearManager.DeleteLine(lineId);
		}

		public void EditLine(int lineId, string name, InterlinearLineKind kind, string language, string dataTypeName,
			ReadOnlyCollection<string> listValues, string glossSource, int? suggestLineId, string suggestResourceLineName,
			ReadOnlyCollection<string> suggestFoldings, string regex, bool? mustCompleteAllWords, int? completeLineId, string completeResourceLineName,
			int? completeOccurrenceCount, InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery)
		{
			VerifyIsLoaded();
			m_interlinearManager.EditLine(lineId, name, kind, language, dataTypeName,
				listValues, glossSource, suggestLineId, suggestResourceLineName, suggestFoldings, regex, mustCompleteAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery);
		}

		/// <summary>
		/// This is an iterator, so nothing runs until the caller enumerates it, and it does not
		/// call VerifyIsLoaded. The manager's fill work runs as one async action.
		/// fillWorkItem.Verify is then called on the finished item after the yield resumes.
		/// </summary>
		public IEnumerable<AsyncAction> DoFillWork(int lineId, IEnumerable<InterlinearFillSegmentData> segmentDatas, IProgress<int> progress)
		{
			AsyncWorkItem fillWorkItem;
			yield return AsyncActions.Execute(m_interlinearManager.DoFillWork(m_externalId, lineId, segmentDatas, progress), out fillWorkItem);
			fillWorkItem.Verify();
		}

		public bool AnyOccur(ReadOnlyCollection<WordNumberReference> wordNumbers, int lineId, int count, InterlinearCompleteOccurrenceKind kind)
		{
			VerifyIsLoaded();
			return m_interlinearManager.AnyOccur(m_externalId, wordNumbers, lineId, count, kind);
		}

		public bool AnyMorphMatch(ReadOnlyCollection<WordNumberReference> wordNumbers, int lineId, MorphDataType morphDataType, string queryText)
		{
			VerifyIsLoaded();
			return m_interlinearManager.AnyMorphMatch(m_externalId, wordNumbers, lineId, morphDataType, queryText);
		}

		protected override void LoadCore(IWorkState state)
		{
			// Double-checked locking: the outer test skips the lock once loaded, and the inner
			// test stops a second thread that waited on the lock from loading again.
			if (!m_isLoaded)
			{
				lock (m_loadLock)
				{
					if (!m_isLoaded)
					{
						// The DocumentId is converted to a Guid and formatted lower-case without
						// dashes, the form the remarks on m_externalId describe for external
						// sources.
						m_externalId = GuidUtility.ToLowerNoDashString(DocumentSyncUtility.ConvertDocumentIdToGuid(Info.DocumentId));
						// The current Title is passed along when loading, so the manager receives
						// the title as well as the id.
						m_interlinearManager.LoadDocument(m_externalId, Title);
						// The flag is set last, so a throw from the conversion or from
						// LoadDocument leaves the document unloaded and a later LoadCore tries
						// again.
						m_isLoaded = true;
					}
				}
			}
		}

		protected override void SaveCore()
		{
			VerifyIsLoaded();
			// Saving writes only the title; other changes are sent to the manager when each method
			// is called.
			m_interlinearManager.SetTitle(m_externalId, Title);
		}

		protected override void IndexCore(Indexer indexer, IWorkState state)
		{
		}

		private void VerifyIsLoaded()
		{
			// Every forwarding method except DoFillWork starts here, so calling one before
			// LoadCore fails this check before any manager call.
			Verify.IsTrue(m_isLoaded);
		}
	}
}
