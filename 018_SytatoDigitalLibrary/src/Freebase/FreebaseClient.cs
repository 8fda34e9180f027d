/*
 * Queries the configured Freebase web service for topics and topic images, and turns the JSON
 * search output into FreebaseResult objects. Each public method builds a request URI from the
 * configured base URI, the API key and the client's language, then sends it through the injected
 * request factory. On a WebException or a non-OK status it logs a warning and returns null or an
 * empty collection. Search and LoadFromReference share DeserializeSearchResponse, which maps
 * Freebase machine ids to StringReference values of the registered "freebase" data type and back.
 * Search also passes its results through FilterSearchResults to drop duplicate names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Freebase
{
        public sealed class FreebaseClient {
                const string c_freebaseApiKey = "YOUR_FREEBASE_API_KEY";
                const string c_freebaseMachineIdPrefix = "/m/";
                static readonly Logger Log = LogManager.GetLogger("FreebaseClient");

                /// <summary>
                /// Read from the "FreebaseUri" configuration value. Its AbsoluteUri is joined to
                /// "search?" and "image" by plain concatenation, so it needs a trailing slash for
                /// the request URIs to be well formed.
                /// </summary>
                readonly Uri m_baseUri;
                readonly IHttpWebRequestFactory m_webRequestFactory;
                /// <summary>
                /// Its Language code is sent as the lang parameter. DeserializeSearchResponse also
                /// uses it to decide which Wikipedia title keys to look for first.
                /// </summary>
                readonly LanguageName m_languageName;

                public FreebaseClient([NotNull] IHttpWebRequestFactory webRequestFactory, LanguageName languageName) {
                        if (webRequestFactory == null) throw new ArgumentNullException("webRequestFactory");
                        m_webRequestFactory = webRequestFactory;
                        m_languageName = languageName;
                        m_baseUri = ConfigurationUtility.GetUri("FreebaseUri");
                }

                [CanBeNull]
                public FreebaseResult LoadFromReference([NotNull] StringReference freebaseReference) {
                        if (freebaseReference == null) throw new ArgumentNullException("freebaseReference");
                        if (!(freebaseReference.DataType is FreebaseDataType)) {
                                throw new ArgumentException("freebaseReference data type must be FreebaseDataType.", "freebaseReference");
                        }

                        string locale = m_languageName.Language;
                        HttpWebResponse response = null;
                        try {
                                var uri = UriUtility.FromPattern(
                                        m_baseUri.AbsoluteUri + "search?key={key}&filter=(all%20mid:/m/{machineId})&output=(/common/topic/description key /common/topic/image)&lang={language}&mql_filter=[{\"name\":{\"optional\":false}}]",
                                        "key", c_freebaseApiKey, "machineId", freebaseReference.ToString(), "language", locale);
                                response = HttpWebRequestUtility.GetHttpResponse(m_webRequestFactory.CreateHttpWebRequest(uri));
                        } catch (WebException e) {
                                // A failed request is only logged, and response stays null, so the
                                // caller gets null rather than an exception.
                                Log.Warn(e.Message);
                        }

                        FreebaseResult result = null;
                        if (response != null) {
                                if (response.StatusCode == HttpStatusCode.OK) {
                                        result = DeserializeSearchResponse(response).FirstOrDefault();
                                } else {
                                        LogResponseStatusCode(response);
                                }

                                // Disposed on both the OK and non-OK paths; on the OK path
                                // DeserializeSearchResponse has already read the whole body.
                                response.Dispose();
                        }

                        return result;
                }

                [CanBeNull]
                public BitmapSource GetImage([NotNull] StringReference freebaseReference) {
                        if (freebaseReference == null) throw new ArgumentNullException("freebaseReference");
                        if (!(freebaseReference.DataType is FreebaseDataType)) {
                                throw new ArgumentException("freebaseReference data type must be FreebaseDataType.", "freebaseReference");
                        }

                        string machineId = ConvertFreebaseStringReferenceToMachineId(freebaseReference);
                        HttpWebResponse response = null;
                        try {
                                var uri = UriUtility.FromPattern(
                                        m_baseUri.AbsoluteUri + "image" + machineId + "?key={key}&lang={language}",
                                        "key", c_freebaseApiKey, "language", m_languageName.Language);
                                response = HttpWebRequestUtility.GetHttpResponse(m_webRequestFactory.CreateHttpWebRequest(uri));
                        } catch (WebException e) {
                                Log.Warn(e.Message);
                        }

                        BitmapSource result = null;
                        if (response != null && response.StatusCode == HttpStatusCode.OK) {
                                // The whole body is buffered into a byte array before decoding,
                                // and the stream is closed before the response is disposed.
                                using (Stream stream = response.GetResponseStream()) {
                                        if (stream != null) {
                                                result = BitmapSourceUtility.CreateFromByteArray(StreamUtility.ReadAllBytes(stream));
                                        }
                                }

                                response.Dispose();
                        } else if (response != null) {
                                LogResponseStatusCode(response);
                                response.Dispose();
                        }

                        return result;
                }

                [NotNull]
                public ReadOnlyCollection<FreebaseResult> Search([NotNull] string query, int limit) {
                        if (query == null) throw new ArgumentNullException("query");
                        if (limit <= 0) throw new ArgumentOutOfRangeException("limit", "limit must be greater than zero.");

                        string locale = m_languageName.Language;
                        HttpWebResponse response = null;
                        try {
                                // The limit is formatted with the invariant culture, so the number
                                // in the URI doesn't depend on the current culture.
                                var uri = UriUtility.FromPattern(m_baseUri.AbsoluteUri +
                                        "search?key={key}&query={query}&filter=(all type:/common/topic)&output=(/common/topic/description key /common/topic/image)&limit={limit}&lang={language}",
                                        "key", c_freebaseApiKey, "query", query, "limit", InvariantConvert.ToInvariantString(limit), "language", locale);
                                response = HttpWebRequestUtility.GetHttpResponse(m_webRequestFactory.CreateHttpWebRequest(uri));
                        } catch (WebException e) {
                                Log.Warn(e.Message);
                        }

                        // Starts empty, so a failed request still flows through
                        // FilterSearchResults and yields an empty collection.
                        var results = ListUtility.CreateReadOnlyCollection<FreebaseResult>();
                        if (response != null) {
                                if (response.StatusCode == HttpStatusCode.OK) {
                                        results = DeserializeSearchResponse(response);
                                } else {
                                        LogResponseStatusCode(response);
                                }

                                response.Dispose();
                        }
                        return FilterSearchResults(results);
                }

                [NotNull]
                ReadOnlyCollection<FreebaseResult> FilterSearchResults([NotNull] ReadOnlyCollection<FreebaseResult> results) {
                        if (results.IsNullOrEmpty()) return ListUtility.CreateReadOnlyCollection<FreebaseResult>();

                        var filteredResults = new List<FreebaseResult>();

                        var names = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
                        foreach (var result in results.OrderByDescending(x => x.WikipediaArticleTitle != null).ThenByDescending(x => x.RelevanceScore)) {
                                if (names.Contains(result.Name)) {
                                        if (result.WikipediaArticleTitle == null) continue;
                                        // Titled results sort first, so when a titled result
                                        // reaches this line, every kept result with the same name
                                        // also has a non-null title for Equals to work on.
                                        if (filteredResults.Any(x => x.Name.Equals(result.Name, StringComparison.CurrentCultureIgnoreCase) && x.WikipediaArticleTitle.Equals(result.WikipediaArticleTitle, StringComparison.CurrentCultureIgnoreCase))) continue;
                                }

                                filteredResults.Add(result);
                                names.Add(result.Name);
                        }

                        return filteredResults.ToReadOnlyCollection();
                }

                [NotNull]
                ReadOnlyCollection<FreebaseResult> DeserializeSearchResponse(HttpWebResponse response) {
                        // The cast fails if the type registered under "freebase" isn't a
                        // FreebaseDataType.
                        var freebaseDataType = (FreebaseDataType)DataTypeManager.Instance.DataTypes["freebase"];
                        string locale = m_languageName.Language;
                        var content = new List<FreebaseResult>();

                        var json = DeserializeJson(response);
                        var results = json == null ? null : json.SelectToken("result") as Newtonsoft.Json.Linq.JArray;
                        if (results != null) {
                                foreach (var jResult in results) {
                                        string machineId = (string)jResult.SelectToken("mid");
                                        StringReference reference = !machineId.IsNullOrEmpty() ? ConvertMachineIdToFreebaseStringReference(machineId, freebaseDataType) : null;
                                        string name = (string)jResult.SelectToken("name");
                                        double score = (double)(jResult.SelectToken("score") ?? 0);
                                        if (reference != null && !name.IsNullOrWhiteSpace()) {
                                                string notable = (string)jResult.SelectToken("notable.name");
                                                string description = (string)jResult.SelectToken("output./common/topic/description./common/topic/description[0]");
                                                string imageMachineId = (string)jResult.SelectToken("output./common/topic/image./common/topic/image[0].mid");
                                                StringReference imageReference = imageMachineId.IsNullOrEmpty() ? null : ConvertMachineIdToFreebaseStringReference(imageMachineId, freebaseDataType);
                                                // Keys look like "/wikipedia/de_title/Berlin". The
                                                // locale's key is tried first; for any locale other
                                                // than "en", the English key is tried when the
                                                // locale's key isn't found.
                                                string wikipediaKeyPrefix = StringUtility.FormatInvariant("/wikipedia/{0}_title/", locale);
                                                string wikipediaKey = GetWikipediaKey(jResult, wikipediaKeyPrefix);
                                                string wikipediaLanguage = locale;
                                                // If neither key exists, wikipediaLanguage is still
                                                // "en" while the title stays null, so a non-null
                                                // language doesn't imply a title.
                                                if (wikipediaKey == null && !locale.Equals("en")) {
                                                        wikipediaLanguage = "en";
                                                        wikipediaKeyPrefix = StringUtility.FormatInvariant("/wikipedia/{0}_title/", "en");
                                                        wikipediaKey = GetWikipediaKey(jResult, wikipediaKeyPrefix);
                                                }
                                                // Strips the prefix and turns underscores into
                                                // spaces, so "/wikipedia/en_title/New_York" becomes
                                                // "New York". The language stored with the result is
                                                // the language of the key that was used.
                                                string wikipediaArticleTitle = wikipediaKey == null ? null : wikipediaKey.Substring(wikipediaKeyPrefix.Length).Replace("_", " ");
                                                if (machineId != null && name != null) {
                                                        content.Add(new FreebaseResult(reference, name, score, notable, description, imageReference, wikipediaArticleTitle, wikipediaLanguage));
                                                }
                                        }
                                }
                        }

                        return content.ToReadOnlyCollection();
                }

                [CanBeNull]
                string GetWikipediaKey([NotNull] Newtonsoft.Json.Linq.JToken token, [NotNull] string prefix) {
                        return (from x in token.SelectToken("output.key./type/object/key").EmptyIfNull() where x.Value<string>() != null && x.Value<string>().StartsWith(prefix) select x.Value<string>()).FirstOrDefault();
                }

                /// <summary>
                /// Drops the first three characters of the mid, taken to be "/m/", and puts the
                /// data type's name and a dot in front. With a type named "freebase", "/m/02mjmr"
                /// loads "freebase.02mjmr". A mid shorter than three characters makes Substring
                /// throw.
                /// </summary>
                StringReference ConvertMachineIdToFreebaseStringReference(string machineId, FreebaseDataType dataType) {
                        string prefix = dataType.Name + ".";
                        return dataType.LoadReference(prefix + machineId.Substring(c_freebaseMachineIdPrefix.Length));
                }

                /// <summary>
                /// Reverses the conversion above: keeps the saved text after the first dot and
                /// prefixes "/m/", so "freebase.02mjmr" gives "/m/02mjmr". With no dot, IndexOf
                /// returns -1 and the whole saved string follows the prefix.
                /// </summary>
                string ConvertFreebaseStringReferenceToMachineId(StringReference reference) {
                        string value = reference.SaveToString();
                        return c_freebaseMachineIdPrefix + value.Substring(value.IndexOf('.') + 1);
                }

                /// <summary>
                /// Parses the response body as a JSON object. Returns null when there is no
                /// response stream, or when Json.NET throws a JsonException, which is logged as an
                /// error.
                /// </summary>
                Newtonsoft.Json.Linq.JObject DeserializeJson(HttpWebResponse response) {
                        Newtonsoft.Json.Linq.JObject json = null;
                        using (Stream stream = response.GetResponseStream()) {
                                if (stream != null) {
                                        try {
                                                using (var reader = new StreamReader(stream))
                                                using (var jsonReader = new Newtonsoft.Json.JsonTextReader(reader)) {
                                                        json = (Newtonsoft.Json.Linq.JObject)new Newtonsoft.Json.JsonSerializer().Deserialize(jsonReader);
                                                }
                                        } catch (Newtonsoft.Json.JsonException jsonException) {
                                                Log.Error(jsonException.Message);
                                        }
                                }
                        }

                        return json;
                }

                void LogResponseStatusCode(HttpWebResponse response) {
                        Log.Warn(StringUtility.FormatInvariant("HTTP status code: {0}; {1}", response.StatusCode, response.StatusDescription));
                }
        }
}
