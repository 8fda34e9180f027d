/*
 * Builds a query value from the guide key: a Bible reference in OSIS form, a controlled-vocabulary
 * concept label, or a preaching theme title. It fills a URL template with that value and downloads
 * the result XML and an XSLT, then transforms the result. It rewrites BibleReference elements as
 * rich text, merges each new page with earlier pages and replaces linked images with downloaded
 * bitmaps. DoWork is an AsyncAction iterator: it reads section state on the calling context, does
 * network and parsing work on the thread pool, and switches back to the sync context before
 * writing fields. m_nStartIndex and m_elemRichText carry paging state between FindMore calls, and
 * Clear resets both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A guide section that queries an external web resource for results.
	/// </summary>
    [ObjectiveCVisible]
	public class WebResourceSection : GuideSection
	{
		/// <summary>
		/// Page size. It is substituted for %COUNT% and added to m_nStartIndex after each completed
		/// page, so the third page requests %START% 10.
		/// </summary>
		private const int c_nCount = 5;
		/// <summary>
		/// Number of cells per table row when the PowerPoint sermons content is exported.
		/// </summary>
		private const int c_nPowerPointsPerRow = 3;

		/// <summary>
		/// Username and password are not validated and may be null or empty. Credentials are
		/// attached to the content request only when both are non-empty.
		/// </summary>
		internal WebResourceSection(
			IHttpWebRequestFactory webRequestFactory,
            Sytato.DigitalLibrary.ViewModels.ImageLoader imageLoader,
            Sytato.DigitalLibrary.Resources.ResourceLists resourceLists,
			WebResourceQueryType queryType,
		    string strName,
			[Localizable(true)]string strUrlTemplate,
			[Localizable(false)]Uri uriXslt,
			[Localizable(true)]string strTitle,
			[Localizable(true)]string strDescription,
			string strUsername,
			string strPassword
			)
		{
			if(webRequestFactory == null)
				throw new ArgumentNullException("webRequestFactory");
			if(queryType == WebResourceQueryType.None)
				throw new ArgumentException("Value must not be None", "queryType");
			if(imageLoader == null)
				throw new ArgumentNullException("imageLoader");
            if(resourceLists == null)
                throw new ArgumentNullException("resourceLists");
			if(strName == null)
				throw new ArgumentNullException("strName");
			if(strName.Length == 0)
				throw new ArgumentException("Value must not be empty.", "strName");
			if(strUrlTemplate == null)
				throw new ArgumentNullException("strUrlTemplate");
			if(strUrlTemplate.Length == 0)
				throw new ArgumentException("Value must not be empty.", "strUrlTemplate");
			if(uriXslt == null)
				throw new ArgumentNullException("uriXslt");
			if(strTitle == null)
				throw new ArgumentNullException("strTitle");
			if(strTitle.Length == 0)
				throw new ArgumentException("Value must not be empty.", "strTitle");
			if(strDescription == null)
				throw new ArgumentNullException("strDescription");
			if(strDescription.Length == 0)
				throw new ArgumentException("Value must not be empty.", "strDescription");

			m_webRequestFactory = webRequestFactory;
			m_queryType = queryType;
			m_imageLoader = imageLoader;
			m_resourceLists = resourceLists;
			m_strName = strName;
			m_strUrlTemplate = strUrlTemplate;
			m_uriXslt = uriXslt;
			m_strTitle = strTitle;
			m_strDescription = strDescription;
			m_strUsername = strUsername;
			m_strPassword = strPassword;
		}

		/// <summary>
		/// The resource name.
		/// </summary>
		public override string Name
		{
			get
			{
				return m_strName;
			}
		}

		/// <summary>
		/// The resource title.
		/// </summary>
		public override string Title
		{
			get
			{
				return m_strTitle;
			}
		}

		/// <summary>
		/// The resource description.
		/// </summary>
		public override string Description
		{
			get
			{
				return m_strDescription;
			}
		}

		/// <summary>
		/// The string used to compare to other sections
		/// when sorting sections in a guide.
		/// </summary>
		public override string SortTitle
		{
			get
			{
				return m_strTitle;
			}
		}

		/// <summary>
		/// Whether the section accepts notes.
		/// </summary>
		public override bool AcceptsNotes
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The section version.
		/// </summary>
		public override int Version
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// The rich text.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> RichText
		{
			get
			{
				// DoWork assigns this only after switching back to the sync context, so this
				// access check is met there.
				VerifyAccess();
				return m_collRichText;
			}
			private set
			{
				VerifyAccess();
				SetPropertyField(RichTextProperty, value, ref m_collRichText);
			}
		}

		/// <summary>
		/// Derived from the lambda, so the name passed to SetPropertyField follows the property's
		/// actual name.
		/// </summary>
		public static readonly string RichTextProperty = ExpressionUtility.GetPropertyName((WebResourceSection s) => s.RichText);

		/// <summary>
		/// Determines whether a guide key is supported.
		/// </summary>
		/// <param name="kind">The guide key kind.</param>
		/// <returns><c>true</c> if the section supports the key.</returns>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// BibleReference queries also report SermonTheme keys as supported. OnSupportsKey then
			// narrows those keys to Bible-reference themes.
			if(m_queryType == WebResourceQueryType.BibleReference)
				return (kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme);
            else if(m_queryType == WebResourceQueryType.LcvConcept)
				return kind == GuideKeyKind.Topic;
			else if(m_queryType == WebResourceQueryType.SermonTheme)
				return kind == GuideKeyKind.SermonTheme;
			return false;
		}

		/// <summary>
		/// Determines whether a sermon theme guide key is supported.
		/// </summary>
		/// <param name="key">The sermon theme guide key.</param>
		/// <returns><c>true</c> if the section supports the key.</returns>
		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			// Accepts a sermon theme key only when its kind matches the query type. LcvConcept
			// sections reject every sermon theme key.
			if(m_queryType == WebResourceQueryType.BibleReference && key.IsBibleReferenceTheme)
				return true;
			else if(m_queryType == WebResourceQueryType.SermonTheme && key.IsPreachingTheme)
				return true;
			return false;
		}

		/// <summary>
		/// Performs the actual copy of the object.
		/// </summary>
		/// <returns>A new section object.</returns>
		protected override GuideSection OnCopy()
		{
			// The copy shares the factory, image loader and resource lists instances. It does not
			// take the start index or cached rich text, so it begins again at page 0.
			return new WebResourceSection(
				m_webRequestFactory,
                m_imageLoader,
                m_resourceLists,
				m_queryType,
				m_strName,
				m_strUrlTemplate,
				m_uriXslt,
				m_strTitle,
				m_strDescription,
				m_strUsername,
				m_strPassword
				);
		}

		/// <summary>
		/// Clears all cached data in the section.
		/// </summary>
		protected override void Clear()
		{
			// Resetting both the index and the XML element makes the next DoWork fetch from
			// %START% 0 and skip merging with old content.
			m_nStartIndex = 0;
			CanContinue = false;
			RichText = null;
			m_elemRichText = null;
		}

		/// <summary>
		/// Fetches more results from the web resource.
		/// </summary>
		protected override void FindMore()
		{
			// CanContinue is set true only when the previous page reported a total-count above the
			// new start index.
			if(CanContinue)
				StartContinuationWork(Parent.WorkGroup);
		}

		/// <summary>
		/// Starts query work.
		/// </summary>
		/// <returns>A sequence of AsyncActions.</returns>
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		private static IEnumerable<AsyncAction> DoWork(WebResourceSection section)
		{
			// The using disposes the working scope when the iterator completes, including every
			// early yield break.
			using (Scope workState = section.StartWorking())
			{
				// Cache section properties.

				Uri uriXslt = section.m_uriXslt;
				// Fields are captured before the thread-pool switch so that the background steps
				// do not read section state.
				string strUrlTemplate = section.m_strUrlTemplate;
				string strUsername = section.m_strUsername;
				string strPassword = section.m_strPassword;
				int nStartIndex = section.m_nStartIndex;
				GuideKey guideKey = section.Key;
				DataTypeReference reference = guideKey.Reference;
				WebResourceQueryType queryType = section.m_queryType;
				ResourceLists resourceLists = section.m_resourceLists;
				IHttpWebRequestFactory webRequestFactory = section.m_webRequestFactory;

				// Copy the existing rich text contents to be updated with new content.

				XElement copyElemRichText = null;
				// The cached element is deep-copied through a reader. New pages are merged into
				// the copy, and the cached element is left untouched unless the work finishes and
				// swaps it in.
				if(section.m_elemRichText != null)
				{
					using(var reader = section.m_elemRichText.CreateReader())
					{
						reader.MoveToContent();
						copyElemRichText = (XElement)XNode.ReadFrom(reader);
					}
				}

				// Everything from here until SwitchToSyncContext runs on the thread pool.
				yield return AsyncActions.SwitchToThreadPool;

				// Perform query.

				string strParameter = null;
				if(queryType == WebResourceQueryType.BibleReference)
				{
					// This cast requires the key's reference to be a BibleReference whenever the
					// query type is BibleReference.
					var bibleReference = ((BibleReference)reference);
					strParameter = bibleReference.GetOsisString();
				}
				else if(queryType == WebResourceQueryType.LcvConcept)
				{
					// If the resource cannot be opened, or no concept or theme is found,
					// strParameter stays null and the work ends below.
					LorvinixControlledVocabularyResource lcv = resourceLists.OpenControlledVocabulary();
					if(lcv != null)
					{
						Concept concept = lcv.GetConcept(((BibleKnowledgebaseReference)reference).Value, Culture.EnglishUS);
						if(concept != null)
							strParameter = concept.PrimaryLabel;
					}
				}
				else if(queryType == WebResourceQueryType.SermonTheme)
				{
					PreachingThemesResource preachingThemes = resourceLists.OpenPreachingThemes();
					if(preachingThemes != null)
					{
						PreachingTheme theme = preachingThemes.GetThemeByReference((BibleKnowledgebaseReference)reference, Culture.EnglishUS);
						if(theme != null)
							strParameter = theme.Title;
					}
				}

				// Ending here leaves RichText, CanContinue and the start index as they were.
				if(String.IsNullOrEmpty(strParameter))
					yield break;

				// Each placeholder is replaced wherever it appears, and a template without a
				// placeholder keeps its text. For example, with m_nStartIndex 5 both %START% and
				// %COUNT% become "5".
				var url = strUrlTemplate
				.Replace("%QUERY%", UrlEncoding.Encode(strParameter))
				.Replace("%REFERENCE%", UrlEncoding.Encode(DataTypeUtility.RenderForUri(reference)))
				.Replace("%COUNT%", UrlEncoding.Encode(c_nCount.ToString(CultureInfo.InvariantCulture)))
				.Replace("%START%", UrlEncoding.Encode(nStartIndex.ToString(CultureInfo.InvariantCulture)))
				.Replace("%LANGUAGE%", UrlEncoding.Encode(Culture.Current.LanguageName.ToString()));

				Log.Info("Connecting to '{0}'.", url);

				// Only this content request can carry credentials. The XSLT request comes from the
				// factory and gets none.
				var request = WebRequest.Create(url);
				if (!String.IsNullOrEmpty(strUsername) && !String.IsNullOrEmpty(strPassword))
					request.Credentials = new NetworkCredential(strUsername, strPassword);

				// Both response actions are created before either is yielded, so the content
				// request and the XSLT request are both issued before this method waits on either.
				AsyncMethodAsyncAction<WebResponse> responseActionContent = AsyncActions.WaitForWebResponse(request);

				// Retrieve the XSLT transform.

				Log.Info("Downloading XSLT from '{0}'.", uriXslt);
				var requestXslt = section.m_webRequestFactory.CreateHttpWebRequest(uriXslt);
				AsyncMethodAsyncAction<WebResponse> responseActionXslt = AsyncActions.WaitForWebResponse(requestXslt);

				// Sync the Results.

				yield return responseActionContent;

				// Sync the XSLT.

				yield return responseActionXslt;

				// A null document means the response was not well-formed XML. The error has
				// already been logged and no section state changes.
				XmlDocument xmlDocumentContent = LoadXmlDocument(url, responseActionContent);
				if(xmlDocumentContent == null)
					yield break;

				// Cancellation is allowed between each expensive stage.
				yield return AsyncActions.AllowCancel;

				XmlDocument xmlDocumentXslt = LoadXmlDocument(uriXslt.AbsoluteUri, responseActionXslt);
				if(xmlDocumentXslt == null)
					yield break;

				yield return AsyncActions.AllowCancel;

				var strBuilderResult = new StringBuilder();

				// Transform errors are logged and turned into empty output, which ends the work at
				// the length check below.
				try
				{
					var transformer = new XslCompiledTransform();
					transformer.Load(xmlDocumentXslt);

					using(XmlWriter writerResult = XmlWriter.Create(strBuilderResult))
						transformer.Transform(xmlDocumentContent, writerResult);
				}
				catch(XsltException ex)
				{
					string strExceptionName = ex.GetType().Name;
					ApplicationUtility.LogException(ex, "{0} transforming {1} with {2}", strExceptionName, url, uriXslt.AbsoluteUri);
					// Discards any partial output written before the failure.
					strBuilderResult.Length = 0;
				}
				catch(InvalidOperationException ex)
				{
					ApplicationUtility.LogException(ex, "InvalidOperationException transforming {0} with {1}", url, uriXslt.AbsoluteUri);
					strBuilderResult.Length = 0;
				}

				string strDocumentResult = strBuilderResult.ToString();
				if(strDocumentResult.Length == 0)
					yield break;

				// Merge the new content with the old content.

				yield return AsyncActions.AllowCancel;

				// The transformed root must carry total-count and have at least one child element.
				// First() throws if there is no child.
				XElement elemContentResult = XElement.Parse(strDocumentResult);
				XElement elemSectionContentResult = elemContentResult.Elements().First();
				DataTypeFormatInfo bibleFormatInfo = CommonDataTypes.Bible.CurrentCultureFormatInfo;

				// Bible references in the result need to be parsed to determine if they represent (Lorvinix) Bible References. 
				foreach(var elemBibleReference in elemSectionContentResult.Descendants("BibleReference").ToList())
				{
					var strReference = (string)elemBibleReference.Attribute("Reference");
					// ToList snapshots the matches so elements can be removed or replaced during
					// the loop. A BibleReference without a Reference attribute is dropped.
					if(String.IsNullOrEmpty(strReference))
					{
						elemBibleReference.Remove();
						continue;
					}

					// Calculate and write Bible references when available.

					// Numeric ranges may be returned when the electric range sequence is: "a-b" or "a‑b" or "a‒b" or "a–b" or "a—b" or "a―b" or "a−b".
					// Depending on where the range is used, the range may use different characters.
					// Ranges whose start and end are the same value are collapsed to that single value.
					string[] numericRange = Regex.Split(strReference, @"\p{Pd}");
					// For example, "3-3" collapses to "3", while "3-5" and "1-2-3" (which splits
					// into three parts) are left unchanged.
					if (numericRange.Length == 2 && numericRange[0] == numericRange[1])
					{
						strReference = numericRange[0];
					}

					// A parse score below 80 keeps the text as a plain Run. Otherwise the
					// references are rendered as rich text, serialized to XML and parsed back into
					// an element.
					var collReferences = bibleFormatInfo.ParseReferences(strReference);
					XElement elemLorvinixReference = collReferences.Score < 80
													? new XElement("Run", strReference)
													: XElement.Parse(DigitalLibraryRichText.Serializer.WriteRichTextToXml(bibleFormatInfo.RenderRichTextReferences(collReferences.Select(x => x.Reference))));

					// Replace the Bible reference with the Lorvinix formatted Bible reference rich text.

					elemBibleReference.ReplaceWith(elemLorvinixReference);
				}

				// Append the new content.

				if(copyElemRichText == null)
					copyElemRichText = elemSectionContentResult;
				else
					copyElemRichText.Add(elemSectionContentResult.Elements());

				// When total-count is missing or is not a plain unsigned integer, TryParse leaves
				// nTotalCount at 0. All merged content, earlier pages included, is then replaced
				// by the no-results paragraph, and CanContinue becomes false.
				string strTotalCount = (string)elemContentResult.Attribute("total-count");
				int nTotalCount;
				if(!int.TryParse(strTotalCount, NumberStyles.None, CultureInfo.InvariantCulture, out nTotalCount))
					copyElemRichText = new XElement("Paragraph", OurResources.WebResourcesNoResults);

				// The wrapper makes the merged element a child node of the reader's current
				// element.
				var elemSectionContent = new XElement("Section", copyElemRichText);

				// Cache the rich text content.
				ReadOnlyCollection<RichTextElement> collRichText = ListUtility.CreateReadOnlyCollection<RichTextElement>();
				using (var reader = elemSectionContent.CreateReader())
				{
					reader.MoveToContent();

					try
					{
						// On a FormatException collRichText stays empty, so HasContent becomes
						// false and RichText becomes empty.
						collRichText = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(reader);
					}
					catch (FormatException ex)
					{
						ApplicationUtility.LogException(ex, "{0} deserializing rich text after transforming {1} with {2}", ex.GetType().Name, url, uriXslt.AbsoluteUri);
					}
				}

				// Cache bitmaps.
				var collElements = new List<RichTextElement>();
				// Each URI media element is downloaded synchronously on this thread pool thread
				// and replaced by a bitmap. A missing width or height falls back to the bitmap's
				// own size, and a null bitmap drops the element.
				foreach (var element in collRichText)
				{
					var uri = element as RichTextUriMedia;
					if (uri == null)
						collElements.Add(element);
					else
					{
						var bitmapSource = GetBitmapSource(webRequestFactory, uri.Uri);
						if (bitmapSource != null)
						{
							collElements.Add(new RichTextBitmap
												{
													Bitmap = bitmapSource,
													Width = uri.Width ?? bitmapSource.Width,
													Height = uri.Height ?? bitmapSource.Height
												});
						}
					}
				}

				// Section fields are written only after this switch back to the sync context.
				yield return AsyncActions.SwitchToSyncContext;

				// Cache the new document.

				section.m_elemRichText = copyElemRichText;
				// m_elemRichText keeps the merged XML for the next page's merge. RichText holds
				// the filtered list for display and export.
				section.RichText = collElements.AsReadOnly();

				// Increment starting index.

				section.m_nStartIndex += c_nCount;

				// With total-count 12, the index goes 5, 10, 15, and the third page sets
				// CanContinue to false because 15 < 12 fails.
				section.CanContinue = section.m_nStartIndex < nTotalCount;

				// Counted before media filtering, so dropped images still count as content.
				section.HasContent = collRichText.Any();
			}
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			// The heading comes first, followed by either the reshaped PowerPoint content or the
			// cached rich text as is.
			var resultList = new List<RichTextElement>(GetWebResourceExportHeader());

            // Only an exact, case-sensitive name match selects the PowerPoint layout.
            if (m_strName == "PowerPointSermons")
                resultList.AddRange(ParsePowerPointSermonsResource());
            else
                resultList.AddRange(m_collRichText);

			return resultList;
		}

		private IEnumerable<RichTextElement> GetWebResourceExportHeader()
		{
			return GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle);
		}

		private IEnumerable<RichTextElement> ParsePowerPointSermonsResource()
		{
			// Rewrites the element stream as tables. Each paragraph opens a table, and each
			// interlinear run becomes a cell holding a section. Rows close after
			// c_nPowerPointsPerRow cells.
			var collItemsForExport = new Queue<RichTextElement>(m_collRichText);
			var result = new List<RichTextElement>();
			int nPowerPointsCount = 0;
			int nDepth = 0;
			// Both markers hold the nesting depth of the open table or cell section, and -1 means
			// none is open.
			int nTableDepth = -1;
			int nTableProtectionDepth = -1;
			while (collItemsForExport.Any())
			{
				var collectionElement = collItemsForExport.Dequeue();

				if (collectionElement.IsStart) { nDepth++; }
				else if (collectionElement.IsEnd)
				{
					// This end closes the cell's section. The extra end element closes the cell,
					// and a full row is closed as well.
					if (nDepth == nTableProtectionDepth)
					{
						result.Add(new RichTextEndElement());
						nTableProtectionDepth = -1;
						if (nPowerPointsCount == c_nPowerPointsPerRow)
						{
							// Complete the row.
							result.Add(new RichTextEndElement());
							nPowerPointsCount = 0;
						}
					}
					else if (nDepth == nTableDepth)
					{
						// Pads a partial last row with empty cells before closing it. With two
						// items, one empty cell is added.
						if (nPowerPointsCount != 0)
						{
							for (; nPowerPointsCount < c_nPowerPointsPerRow; nPowerPointsCount++)
							{
								result.Add(new RichTextTableCell());
								result.Add(new RichTextEndElement());
							}
							result.Add(new RichTextEndElement());
							nPowerPointsCount = 0;
						}
						nTableDepth = -1;
					}
					nDepth--;
					// The source end element is still emitted, so the paragraph's end now closes
					// the table that replaced it.
					result.Add(collectionElement);
					continue;
				}

				if (collectionElement is RichTextParagraph)
				{
					result.Add(new RichTextTable());
					nTableDepth = nDepth;
					continue;
				}

				if (collectionElement is RichTextInterlinearRun)
				{
					// An interlinear run followed by exactly line, run, end, end is skipped
					// together with its closing elements. The depth is decremented because those
					// end elements never reach the depth tracking above.
					if (collItemsForExport.Count >= 4)
					{
						if (collItemsForExport.ElementAt(0) is RichTextInterlinearLine &&
							collItemsForExport.ElementAt(1) is RichTextRun &&
							collItemsForExport.ElementAt(2) is RichTextEndElement &&
							collItemsForExport.ElementAt(3) is RichTextEndElement)
						{
							nDepth--;
							collItemsForExport.Dequeue();
							collItemsForExport.Dequeue();
							collItemsForExport.Dequeue();
							collItemsForExport.Dequeue();
							continue;
						}
					}

					// A count of zero means the previous row was closed or none was started yet.
					if (nPowerPointsCount == 0)
					{
						// First PowerPoint, start a new row.
						result.Add(new RichTextTableRow());
					}
					result.Add(new RichTextTableCell());
					result.Add(new RichTextSection());
					// Records the depth so that the matching end element closes this section and
					// cell.
					nTableProtectionDepth = nDepth;
					nPowerPointsCount++;
					continue;
				}

				if (collectionElement is RichTextInterlinearLine)
				{
					// Swap Interlinear line for Paragraph, since the RTF support for Interlinear results in undesirable formatting.
					result.Add(new RichTextParagraph());
					continue;
				}

				// Add everything else, rich text runs, bitmaps, video.
				result.Add(collectionElement);
			}
			return result;
		}

		/// <summary>
		/// The whole response is copied into memory before decoding, and the stream callback's
		/// result is returned as the bitmap.
		/// </summary>
		private static BitmapSource GetBitmapSource(IHttpWebRequestFactory webRequestFactory, Uri uri)
		{
			var request = webRequestFactory.CreateHttpWebRequest(uri);

			return request.ReadResponseStream((stream) =>
			{
				using (var ms = stream.CopyToMemoryStream())
				{
					return BitmapSourceUtility.CreateFromStream(ms);
				}
			});
		}

		/// <summary>
		/// Returns null and logs when the body is not well-formed XML. Other exceptions are not
		/// caught here.
		/// </summary>
		private static XmlDocument LoadXmlDocument(string strUrl, AsyncMethodAsyncAction<WebResponse> responseAction)
		{
			Log.Info("Loading response from '{0}'.", strUrl);

	        return responseAction.ReadResponseStream((stream) =>
	        {
                try
                {
    	            using (var reader = XmlReader.Create(stream))
	                {
		                var xmlDoc = new XmlDocument();
		                xmlDoc.Load(reader);
		                return xmlDoc;
                	}
                }
		        catch (XmlException ex)
		        {
			        ApplicationUtility.LogException(ex, "XML parsing error reading '{0}'.", strUrl);
			        return null;
		        }
            });
	    }

		/// <summary>
		/// Optional, and used only when both are non-empty.
		/// </summary>
		private readonly string m_strUsername;
		private readonly string m_strPassword;
		private readonly IHttpWebRequestFactory m_webRequestFactory;
        private readonly Sytato.DigitalLibrary.ViewModels.ImageLoader m_imageLoader;
        private readonly Sytato.DigitalLibrary.Resources.ResourceLists m_resourceLists;
		private readonly WebResourceQueryType m_queryType;
		private readonly string m_strName;
		private readonly string m_strUrlTemplate;
		private readonly string m_strTitle;
		private readonly string m_strDescription;
		private readonly Uri m_uriXslt;
		/// <summary>
		/// Value sent as %START% on the next request. Advanced by c_nCount after each completed
		/// page and reset by Clear.
		/// </summary>
		private int m_nStartIndex;
		private ReadOnlyCollection<RichTextElement> m_collRichText;
		/// <summary>
		/// Merged XML of all pages fetched so far. It is the base that each continuation copies and
		/// extends.
		/// </summary>
		private XElement m_elemRichText;

		private static readonly Logger Log = LogManager.GetLogger("WebResourceSection");
	}
}
