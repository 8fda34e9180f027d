using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Citations;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using LanguageName = Sytato.Utility.LanguageName;

namespace Sytato.DigitalLibrary.Citations
{
	public class CslCitationFormat : CitationFormat
	{
		#region Constants (1)

		// This comes from our own encoding of the citations.
		private const string c_itemId = "0";
		// These two characters are solely for internal use. They are never exposed to the casual user
		private const string c_startToken = "\uE000";
		private const string c_endToken = "\uF000";

		#endregion

		#region Fields (2)

		private static ObjectPool<ScriptEngine> s_enginePool;
		#endregion

		#region Constructors (1)

		internal CslCitationFormat(string strName, string strDefaultExtension, ReadOnlyDictionary<Globalization.Culture, string> dictTitles, ReadOnlyDictionary<Globalization.Culture, string> dictShortTitles, IEnumerable<CitationStyleData> styles, bool hasFullNoteStyle)
			: base(strName, strDefaultExtension, dictTitles, dictShortTitles, styles)
		{
			this.HasFullNoteStyle = hasFullNoteStyle;
		}

		#endregion

		#region Properties (1)
		internal bool HasFullNoteStyle { get; set; }
		#endregion

		#region Methods (8)

		// Protected Methods (4) 

		protected override string RenderCitationString(CitationStyle style, IDictionary<string, string> citationFields, Globalization.Culture culture, string linkUri)
		{
			// Convert citation fields to a csl item
			var csl = CslCitationFormatUtility.ConvertCitationFieldsToCslFields(citationFields);
			csl["id"] = c_itemId;
			if (!StringUtility.IsNullOrEmpty(linkUri))
				csl[CitationFormat.LinkUriCitationFieldKey] = linkUri;

			var data = new Dictionary<string, object>();
			// The item is keyed by the same id placed in the id list, so the script can look it
			// up; both must stay equal to c_itemId.
			data[c_itemId] = csl;

			var dataJson = JsonUtility.ToJson(data);
			var idString = JsonUtility.ToJson(new string[] {c_itemId});
			// Footnote style applies only when the format has a full note style and the caller
			// asked for something other than a bibliographic citation; otherwise the plain id list
			// is passed.
			bool shouldUseFootnoteStyle = (style != CitationStyle.Bibliographic) && HasFullNoteStyle;

			// If there is no extra style object we just use the list instead of embedding it in a list, as that's a cleaner solution for bibliography style citations
			var secondaryParameters = shouldUseFootnoteStyle ? string.Format("{0}, {1}", idString, CreateJavaScriptCitationObject(csl)) : idString;
			// The engine is returned after evaluation, but an exception thrown before the return
			// line leaves it borrowed from the pool.
			var enginePool = s_enginePool.BorrowObject();
			var renderingScript = StringUtility.FormatInvariant(
			@"
var csl, engine;

data = {0};
csl = {2};
engine = createCslEngine('{1}', csl, '{3}', '{5}');
renderCitation(engine, {4}); ",
			/*0*/ dataJson,
			/*1*/ this.Name,
			/*2*/ GetCitationStyle(CitationStyle.Bibliographic).Data,
			/*3*/ enginePool.LocaleName,
			/*4*/ secondaryParameters,
			/*5*/ CitationFormat.LinkUriCitationFieldKey);

			string strError;
			string strValue = enginePool.Evaluate(renderingScript, "renderCitationString", out strError);
			s_enginePool.ReturnObject(enginePool);

			// Any error text from the engine replaces the whole result with a fixed message, so a
			// partly rendered string is never returned.
			if (!string.IsNullOrEmpty(strError))
			{
				// If for some reason CiteProc failed to render a citation, we still need to say something meaningful rather than nothing at all.
				return OurResources.ErrorRenderingCitation;
			}

			// Trimmed because the rendered citation can carry leading or trailing whitespace that
			// callers should not see.
			return strValue.Trim();
		}

		protected override IEnumerable<string> RenderBibliographyStrings(IEnumerable<IDictionary<string, string>> citationFieldsSeq, Globalization.Culture culture)
		{
			var enginePool = s_enginePool.BorrowObject();

			var index = 0; // We enumerate the list of citations so we can map them back to the right citations for the results to go back to
			var idList = new Dictionary<string, object>();
			string id;
			Dictionary<string, object> jsonItem;
			foreach (var citation in citationFieldsSeq)
			{
				// Ids are the zero-based position of each citation as a string, so "0", "1", "2"
				// map results back to input order.
				id = (index++).ToString();
				jsonItem = CslCitationFormatUtility.ConvertCitationFieldsToCslFields(citation);
				jsonItem["id"] = id;
				idList[id] = jsonItem;
			}

			var renderingScript = StringUtility.FormatInvariant(@"
var csl, engine, idsToRender, renderedItems;

data = {0};
csl = {2};
engine = createCslEngine('{1}', csl, '{3}', '{5}');
idsToRender = {4};
renderedItems = renderBibliography(engine, idsToRender);
JSON.stringify(renderedItems[1]);
",
			/*0*/ JsonUtility.ToJson(idList),
			/*1*/ Name,
			/*2*/	GetCitationStyle(CitationStyle.Bibliographic).Data,
			/*3*/ enginePool.LocaleName,
			/*4*/ JsonUtility.ToJson(idList.Keys.ToArray()), // JS array of sequential number (as strings) indexing the sequence of citationFields for this bibliography
			/*5*/ CitationFormat.LinkUriCitationFieldKey);

			string error;
			string stringList = enginePool.Evaluate(renderingScript, "renderBibliographyStrings", out error);
			s_enginePool.ReturnObject(enginePool);
			
			// For whatever reason our engine didn't work, generate a fake bibliography that explains this, so that the user has a clear explanation rather than nothing
			if (!string.IsNullOrEmpty(error))
			{
				// Generate one result per citation item so that code that really expects that count doesn't fail badly
				return Enumerable.Repeat(OurResources.ErrorRenderingCitation, idList.Count());
			}

			// The script returns element 1 of the bibliography result, serialized as a JSON array
			// of strings.
			return stringList.FromJson<IEnumerable<string>>();
		}

		protected override ReadOnlyCollection<int> GetSortedIndexOrderCore(List<ReadOnlyDictionary<string, string>> citationFieldList)
		{
			var enginePool = s_enginePool.BorrowObject();
			var index = 0; // We represent the citation fields as indices
			var idList = new Dictionary<string, object>();
			string id;
			Dictionary<string, object> jsonItem;
			foreach (var citation in citationFieldList)
			{
				// Ids are again zero-based positions, so the parsed integers are indices into
				// citationFieldList.
				id = StringUtility.FormatInvariant("{0}", index);
				index++;
				jsonItem = CslCitationFormatUtility.ConvertCitationFieldsToCslFields(citation);
				jsonItem["id"] = id;
				idList[id] = jsonItem;
			}

			var renderingScript = StringUtility.FormatInvariant(
				@"
var csl, engine, idsToRender, bibliographyItems;

data = {0};
csl = {2};
engine = createCslEngine('{1}', csl, '{3}');
idsToRender = {4};

// Render bibliography with sorting enabled
bibliographyItems = renderBibliography(engine, idsToRender, false);

// Return the sorted ids as a JSON array of indices
JSON.stringify(engine.registry.getSortedIds());

",
				/*0*/ JsonUtility.ToJson(idList),
				/*1*/ this.Name,
				/*2*/	GetCitationStyle(CitationStyle.Bibliographic).Data,
				/*3*/ enginePool.LocaleName,
				/*4*/ JsonUtility.ToJson(idList.Keys.ToArray()) // JS array of sequential numbers (as strings) indexing the sequence of citationFields for this bibliography
				);

			string error;
			var sortedIndexListJson = enginePool.Evaluate(renderingScript, "getSortedIndexOrderCore", out error);
			s_enginePool.ReturnObject(enginePool);

			// If the engine failed, fall back to the original order
			if (!string.IsNullOrEmpty(error))
			{
				// On failure the identity order 0..n-1 is returned, so callers always get a
				// permutation of the input indices.
				return Enumerable.Range(0, citationFieldList.Count()).ToReadOnlyCollection();
			}

			// Sorted ids come back from the script as strings; they are parsed as integers and
			// assumed to be the indices created above.
			var sortedIndexList = sortedIndexListJson.FromJson<int[]>();
			return sortedIndexList.ToReadOnlyCollection();
		}

		/// <summary>
		/// Creates an object that just hasn't been serialized when we are rendering a footnote. It is that object expected at this location by citeproc.js
		/// </summary>
		private static string CreateJavaScriptCitationObject(Dictionary<string, object> cslCitationFields)
		{
			var cslCitationItem = new Dictionary<string, object>();
			cslCitationItem["id"] = c_itemId;

			object page;
			if (cslCitationFields.TryGetValue("page", out page))
				cslCitationItem["locator"] = page;

			object label;
			// If label isn't present we still can't just not include it because then the styles figure out that it should just be showing digits. We push it to default to page
			cslCitationItem["label"] = cslCitationFields.TryGetValue("label", out label) ? label : "page";

			// One citation with a single item, using the same id for its note index.
			var citation = new { citationItems = new[] { cslCitationItem }, properties = new { noteIndex = c_itemId } };
			return JsonUtility.ToJson(citation);
		}
		#endregion

		#region static stuff was stapled to the guy
		/// <summary>
		/// Must run before any rendering method, since those dereference s_enginePool without a
		/// null check.
		/// </summary>
		public static void InitializeScriptEnginePool(Globalization.Culture culture)
		{
			s_enginePool = new ObjectPool<ScriptEngine>(new ScriptEnginePoolFactory(culture), new ObjectPoolConfig());
			// Force the initialization of the 2 engines
			var engine1 = s_enginePool.BorrowObject();
			var engine2 = s_enginePool.BorrowObject();
			s_enginePool.ReturnObject(engine2);
			s_enginePool.ReturnObject(engine1);
		}

		public static void DisposeScriptEnginePool()
		{
			// Safe to call even if the pool was never initialized.
			if (s_enginePool != null)
				s_enginePool.Dispose();
		}
		#endregion
	}
}
