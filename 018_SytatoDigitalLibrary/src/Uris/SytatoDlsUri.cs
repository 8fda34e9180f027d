using System;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Uris
{
	/// <summary>
	/// A URI that is in the "sytatodls:" scheme.
	/// </summary>
	public sealed class SytatoDlsUri
	{
		/// <summary>
		/// The kind of this URI.
		/// </summary>
		public SytatoDlsUriKind Kind { get; set; }

		/// <summary>
		/// The reference of this URI.
		/// </summary>
		/// <remarks>
		/// This is non-null for keylinks.
		/// </remarks>
		public DataTypeReference Reference { get; set; }

		/// <summary>
		/// The resource ID of this URI.
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// The position of this URI.
		/// </summary>
		public string Position { get; set; }

		/// <summary>
		/// The headword of this URI.
		/// </summary>
		public string Headword { get; set; }

		/// <summary>
		/// The language of the headword of this URI.
		/// </summary>
		public LanguageName HeadwordLanguage { get; set; }

		/// <summary>
		/// The name of the collection of this URI.
		/// </summary>
		public string CollectionName { get; set; }

		/// <summary>
		/// The resource provider of this URI.
		/// </summary>
		public string ResourceProvider { get; set; }

		/// <summary>
		/// The query text of this URI.
		/// </summary>
		/// <remarks>
		/// This is non-null only for BasicSearch URIs and BibleWordStudy URIs.
		/// </remarks>
		public string QueryText { get; set; }

		/// <summary>
		/// The template title of this URI.
		/// </summary>
		public string TemplateTitle { get; set; }

		/// <summary>
		/// The raw string this URI was parsed from, excluding its scheme (sytatodls:).
		/// </summary>
		public string RawString { get; private set; }

		/// <summary>
		/// Parses a Sytato DLS URI.
		/// </summary>
		/// <param name="strUri">A string representing the URI, which may or may not be in the sytatodls: scheme.
		/// If it is, then the scheme is removed prior to parsing.</param>
		/// <returns>The parsed URI object, or null if strUri was empty or not a parseable URI at all.</returns>
		/// <remarks>
		/// When given a URI in some unrecognized scheme, Parse returns null.
		/// </remarks>
		public static SytatoDlsUri Parse(string strUri)
		{
			if (strUri.IsNullOrEmpty())
			{
				// can't parse an empty Uri
				return null;
			}

			// The scheme test ignores case, so "SytatoDLS:" is accepted; the prefix length is
			// then cut off whatever its case.
			if (!strUri.StartsWith("sytatodls:", StringComparison.OrdinalIgnoreCase))
			{
				// don't recognize this URI
				return null;
			}

			return ParseParameters(strUri.Substring("sytatodls:".Length));
		}

		/// <summary>
		/// Parses the part of a sytatodls URI that doesn't include its scheme (sytatodls:), and returns a URI object.
		/// </summary>
		/// <param name="strParameters">The part of a sytatodls URI that doesn't include its scheme (sytatodls:).</param>
		/// <returns>The URI, or null if strParameters is null or empty.</returns>
		/// <remarks>
		/// When given a URI of some unrecognized [unsupported] kind, ParseParameters returns a SytatoDlsUri whose
		/// Kind is <see cref="SytatoDlsUriKind.NotSupported"/>.
		/// </remarks>
		public static SytatoDlsUri ParseParameters(string strParameters)
		{
			// ParseParameters is public, so it repeats the empty check that Parse already did.
			if (strParameters.IsNullOrEmpty())
			{
				// can't parse an empty Uri
				return null;
			}

			// the URI may have been mangled by someone writing code that is not URI aware
			if (strParameters.IndexOf('|') == -1 && strParameters.IndexOf("%7C", StringComparison.OrdinalIgnoreCase) != -1)
			{
				// Decoding happens only when no literal '|' exists but an encoded one does, so a
				// string that already mixes literal pipes with escapes is never decoded twice.
				strParameters = UrlEncoding.Decode(strParameters);
			}

			var parameters = new ParametersDictionary(strParameters);
			String kind = GetTrimmedValue(parameters, SytatoDlsUriParameterName.Kind);

			SytatoDlsUri uri = null;
			// Kind values are compared case-sensitively, so "KeyLink" falls through to
			// NotSupported.
			if (kind == "keylink")
			{
				uri = ParseKeyLink(parameters);
			}
			else if (kind == "jump")
			{
				uri = ParseJump(parameters);
			}
			else if (kind == "macro")
			{
				uri = ParseMacro(parameters);
			}
			else if (kind == "dialog")
			{
				uri = ParseDialog(parameters);
			}
			else if (kind == "report")
			{
				uri = ParseReport(parameters);
			}

			// Every non-empty input yields an object: unknown kinds and sub-parsers that return
			// null both become NotSupported instead of null.
			if (uri == null)
			{
				uri = new SytatoDlsUri
				{
					Kind = SytatoDlsUriKind.NotSupported,
				};
			}

			// RawString holds the string after any %7C decoding, not the exact text passed in.
			uri.RawString = strParameters;
			return uri;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		private SytatoDlsUri()
		{
		}

		/// <summary>
		/// Parses a Dialog URI, and returns a URI object.
		/// </summary>
		/// <param name="parameters">The dictionary of parameters of the Dialog URI.</param>
		/// <returns>The URI object, or null if the URI could not be parsed.</returns>
		static SytatoDlsUri ParseDialog(ParametersDictionary parameters)
		{
			String name = GetTrimmedValue(parameters, "name");
			if (name == "SearchBasic")
			{
				String query = GetTrimmedValue(parameters, "search");
				if (!query.IsNullOrEmpty())
				{
					// the query has an old-style Seek-style search string which we need to convert to SearchAPI-style
					query = Regex.Replace(query, @"^(?'type'\w+)\s+(?'comp'(in|=))\s+(?'text'.*?)$", "<${type} ${comp} ${text}>", RegexOptions.CultureInvariant);
					query = Regex.Replace(query, @"^(?'begin'<\w+)( in )(?'end'.*?>)$", "${begin} ~ ${end}", RegexOptions.CultureInvariant);
				}

				String collectionName = GetTrimmedValue(parameters, "collection-name");
				String resourceIdList = GetTrimmedValue(parameters, "reslist");
				String resourceId = GetTrimmedValue(parameters, "res");

				String resourceProvider;
				// A resource list takes priority over a single "res"; with neither, every resource
				// is searched.
				if (!resourceIdList.IsNullOrEmpty())
				{
					String label = GetTrimmedValue(parameters, "label");
					if (label.IsNullOrEmpty())
					{
						label = "Temporary Resource List";
					}

					// search all specified resources in one go
					resourceProvider = "Temporary|Title=" + label + "|ResourceIds="
						+ Regex.Split(resourceIdList, @"\s", RegexOptions.CultureInvariant).Join(",");
				}
				else if (!resourceId.IsNullOrEmpty())
				{
					resourceProvider = "Single|ResourceId=" + resourceId;
				}
				else
				{
					// no resource IDs specified, so fall back to all resources

					resourceProvider = "All|Title=All Resources";
				}

				return new SytatoDlsUri
				{
					Kind = SytatoDlsUriKind.BasicSearch,
					QueryText = query,
					CollectionName = collectionName,
					ResourceProvider = resourceProvider,
				};
			}
			return null;
		}

		/// <summary>
		/// Fixes the unparsed position parameter/value pair (if needed).
		/// </summary>
		/// <param name="position">A possibly unparsable position parameter/value pair.</param>
		/// <param name="parameters">The dictionary of parameters of the URI.</param>
		/// <returns>The fixed (or unmodified) position parameter/value pair.</returns>
		/// <remarks>
		/// This is probably a result of really old data which included a position with a semicolon in it.
		/// </remarks>
		static String FixUnparsedPositionIfNeeded(String position, ParametersDictionary parameters)
		{
			if (position.IsNullOrEmpty())
			{
				return position;
			}

			// All six of these must be present as separate parameters before they are folded back
			// into the position.
			String[] positionParts = new String[]
			{
				"ArticleLength",
				"Context",
				"Offset",
				"OffsetInContext",
				"Resource",
				"Version",
			};

			// Only a bare "Article=..." value with no '|' or '%' counts as split; a position that
			// already carries its other parts is left alone.
			bool isArticlePosition = Regex.Match(position, @"^Article=[^|%]*$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant).Success;
			bool hasOtherPositionParts = positionParts.All(x => parameters.ContainsKey(x));

			if (isArticlePosition && hasOtherPositionParts)
			{
				// this is either really old data or we got truncated data, so try to recover from it

				position += positionParts.Select(x => StringUtility.FormatInvariant("|{0}={1}",
					x,
					UrlEncoding.Encode(GetTrimmedValue(parameters, x)))
				).Join("");
			}

			return position;
		}

		/// <summary>
		/// Parses a Jump URI, and returns a URI object.
		/// </summary>
		/// <param name="parameters">The dictionary of parameters of the Jump URI.</param>
		/// <returns>The URI object, or null if the URI could not be parsed.</returns>
		static SytatoDlsUri ParseJump(ParametersDictionary parameters)
		{
			SytatoDlsUri uri = null;
			String position = FixUnparsedPositionIfNeeded(GetTrimmedValue(parameters, "pos"), parameters);
			String legacyReference = GetTrimmedValue(parameters, "ref");
			String resourceId = GetTrimmedValue(parameters, "res");
			DataTypeReference reference = null;
			String topicHeadword = null;

			// Without a resource ID a jump cannot be built and the method returns null, which
			// becomes NotSupported.
			if (!resourceId.IsNullOrEmpty())
			{
				if (!legacyReference.IsNullOrEmpty())
				{
					// Matches "[lang]alias:data", e.g. "[de]bible:Jn 3.16"; the bracketed language
					// is optional and defaults to English when absent or unparseable.
					Match reCheckKeyLinkFormat = Regex.Match(legacyReference, @"^(\[(?'language'[^]]+)\])?(?'alias'\w+):(?'data'.+)$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
					if (reCheckKeyLinkFormat.Success)
					{
						LanguageName language = (reCheckKeyLinkFormat.Groups["language"].Success ? LanguageName.TryCreate(reCheckKeyLinkFormat.Groups["language"].Value) : null) ?? new LanguageName("en");
						String alias = reCheckKeyLinkFormat.Groups["alias"].Value;
						String data = reCheckKeyLinkFormat.Groups["data"].Value;

						// Looks up the alias first as a data type name, then by alias.
						DataType dataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(alias) ?? DataTypeManager.Instance.FindDataTypeByAlias(alias);
						if ((dataType != null) && dataType.CanParse)
						{
							reference = dataType.GetFormatInfo(Culture.Create(language)).ParseReference(data);
						}
						else if (alias == "topic")
						{
							topicHeadword = data;
						}
					}
					else
					{
						// Older topic links use '+' or '.' after "text" or "topic" instead of ':'.
						Match reCheckTopicFormat = Regex.Match(legacyReference, @"^(\[(?'language'[^]]+)\])?(?'alias'(text|topic))[\+\.](?'data'.+)$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
						if (reCheckTopicFormat.Success)
						{
							String alias = reCheckTopicFormat.Groups["alias"].Value;
							String data = reCheckTopicFormat.Groups["data"].Value;
							if (alias == "topic")
							{
								// topic references may have a "topics." prefix, which we need to remove to properly match topic titles
								data = Regex.Replace(data, @"^topics\.(?'data'.+)$", "${data}");
							}

							topicHeadword = data;
						}
						else
						{
							try
							{
								// A reference that fits neither pattern gets one last try as a
								// stored reference string; a FormatException leaves it null and
								// the jump falls back below.
								reference = DataTypeManager.Instance.LoadReference(legacyReference);
							}
							catch (FormatException)
							{
							}
						}
					}
				}

				if (!position.IsNullOrEmpty() || !topicHeadword.IsNullOrEmpty() || reference != null)
				{
					uri = new SytatoDlsUri { Kind = SytatoDlsUriKind.Jump, ResourceId = resourceId, Position = position, Reference = reference, Headword = topicHeadword, };
				}
				else
				{
					// fallback, this URI goes to the resource's contents
					uri = new SytatoDlsUri { Kind = SytatoDlsUriKind.Jump, ResourceId = resourceId, Position = "Article=*CONTENTS*|Offset=0|Resource=" + UrlEncoding.Encode(resourceId) + "|Version=LEGACY" };
				}
			}

			return uri;
		}

		/// <summary>
		/// Parses a KeyLink URI, and returns a URI object.
		/// </summary>
		/// <param name="parameters">The dictionary of parameters of the KeyLink URI.</param>
		/// <returns>The URI object, or null if the URI could not be parsed.</returns>
		static SytatoDlsUri ParseKeyLink(ParametersDictionary parameters)
		{
			DataTypeReference reference = null;
			String legacyReference = GetTrimmedValue(parameters, "ref");
			if (!legacyReference.IsNullOrEmpty())
			{
				Match reCheckKeyLinkFormat = Regex.Match(legacyReference, @"^(\[(?'language'[^]]+)\])?(?'alias'\w+):(?'data'.+)$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
				if (reCheckKeyLinkFormat.Success)
				{
					LanguageName language = (reCheckKeyLinkFormat.Groups["language"].Success ? LanguageName.TryCreate(reCheckKeyLinkFormat.Groups["language"].Value) : null) ?? new LanguageName("en");
					String alias = reCheckKeyLinkFormat.Groups["alias"].Value;
					String data = reCheckKeyLinkFormat.Groups["data"].Value;

					DataType dataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(alias) ?? DataTypeManager.Instance.FindDataTypeByAlias(alias);
					if ((dataType != null) && dataType.CanParse)
					{
						reference = dataType.GetFormatInfo(Culture.Create(language)).ParseReference(data);
					}
				}
				else
				{
					try
					{
						reference = DataTypeManager.Instance.LoadReference(legacyReference);
					}
					catch (FormatException)
					{

					}
				}
			}

			// A reference of a generic data type is not kept as a keylink, so the result is
			// NotSupported.
			if (reference != null && !reference.DataType.IsGeneric)
			{
				String resourceId = GetTrimmedValue(parameters, "res");
				return new SytatoDlsUri
				{
					Kind = SytatoDlsUriKind.KeyLink,
					Reference = reference,
					ResourceId = resourceId,
				};
			}

			return null;
		}

		/// <summary>
		/// Parses a Macro URI, and returns a URI object.
		/// </summary>
		/// <param name="parameters">The dictionary of parameters of the Macro URI.</param>
		/// <returns>The URI object, or null if the URI could not be parsed.</returns>
		static SytatoDlsUri ParseMacro(ParametersDictionary parameters)
		{
			String name = GetTrimmedValue(parameters, "name");
			// Unlike the other name checks, the macro name ignores case.
			if (String.Equals(name, "TextKeyLink", StringComparison.OrdinalIgnoreCase))
			{
				String headword = GetTrimmedValue(parameters, "text");
				if (!headword.IsNullOrEmpty()) // an empty headword is invalid
				{
					String scheme = GetTrimmedValue(parameters, "scheme");
					String language = GetTrimmedValue(parameters, "lang");
					// Beta code is decoded only for Greek, Hebrew and Aramaic; other languages
					// keep the raw text. The text is upper-cased first before decoding.
					if (!scheme.IsNullOrEmpty() && scheme == "beta")
					{
						if (language == "el")
						{
							headword = BetaCodeUtility.DecodeGreek(headword.ToUpperInvariant());
						}
						else if (language == "he" || language == "x-arc")
						{
							headword = BetaCodeUtility.DecodeHebrew(headword.ToUpperInvariant());
						}
					}
					String resourceId = GetTrimmedValue(parameters, "res");

					// An empty or unrecognised language falls back to English, so HeadwordLanguage
					// is never null for a text keylink.
					LanguageName? uriHeadwordLanguage = !language.IsNullOrEmpty() ? LanguageName.TryCreate(language) : null;
					LanguageName nonNullUriHeadwordLanguage = uriHeadwordLanguage ?? new LanguageName("en");
					return new SytatoDlsUri
					{
						Kind = SytatoDlsUriKind.TextKeyLink,
						Headword = headword,
						HeadwordLanguage = nonNullUriHeadwordLanguage,
						ResourceId = resourceId,
					};
				}
			}

			return null;
		}

		/// <summary>
		/// Parses a Bible study URI, and returns a URI object.
		/// </summary>
		/// <param name="parameters">The dictionary of parameters of the Bible study URI.</param>
		/// <returns>The URI object, or null if the URI could not be parsed.</returns>
		static SytatoDlsUri ParseReport(ParametersDictionary parameters)
		{
			SytatoDlsUri uri = null;

			String name = GetTrimmedValue(parameters, "name");
			String passage = GetTrimmedValue(parameters, "passage");
			DataTypeReference reference;

			// An exegetical guide needs both a passage and a resource; a passage guide needs only
			// the passage.
			if (name == "ReportExegeticalGuide")
			{
				if (!passage.IsNullOrEmpty())
				{
					reference = TryLoadBibleReference(passage);
					if (reference != null)
					{
						String resourceId = GetTrimmedValue(parameters, "res");
						if (!resourceId.IsNullOrEmpty())
						{
							uri = new SytatoDlsUri { Kind = SytatoDlsUriKind.ExegeticalGuide, Reference = reference, ResourceId = resourceId };
						}
					}
				}
			}
			else if (name == "ReportPassageGuide")
			{
				if (!passage.IsNullOrEmpty())
				{
					reference = TryLoadBibleReference(passage);
					if (reference != null)
					{
						uri = new SytatoDlsUri { Kind = SytatoDlsUriKind.PassageGuide, Reference = reference };
					}
				}
			}
			else if (name == "Sytato.BibleStudy.BibleWordStudy")
			{
				String activeWord = GetTrimmedValue(parameters, "ActiveWord");
				if (!activeWord.IsNullOrEmpty())
				{
					uri = new SytatoDlsUri { Kind = SytatoDlsUriKind.BibleWordStudy, QueryText = activeWord };
				}
			}

			return uri;
		}

		/// <summary>
		/// Gets the value of the parameter from the parameters dictionary.
		/// </summary>
		/// <param name="parameters">A dictionary containing name-value parameters.</param>
		/// <param name="strName">The name of the parameter whose value must be returned.</param>
		/// <returns>The trimmed value of the parameter, or null if it is not found in the dictionary.</returns>
		static String GetTrimmedValue(ParametersDictionary parameters, String strName)
		{
			String value = parameters.GetValueOrDefault(strName);
			// Whitespace-only values trim to empty, which callers treat like missing ones.
			return (value == null) ? null : value.Trim();
		}

		/// <summary>
		/// Parses a passage string and returns a data type reference object.
		/// </summary>
		/// <param name="strPassage">The passage string, which may not be in standardized format.</param>
		/// <returns>The data type reference object, or null if the passage string could not be parsed.</returns>
		static DataTypeReference TryLoadBibleReference(String strPassage)
		{
			// Tries the current culture's formatting first, then the stored format; the result
			// depends on the user's culture.
			DataTypeReference reference = CommonBibleDataTypes.Bible.CurrentCultureFormatInfo.ParseReference(strPassage);
			if (reference == null)
			{
				try
				{
					reference = CommonBibleDataTypes.Bible.LoadReference(strPassage);
				}
				catch (FormatException)
				{

				}
			}
			return reference;
		}
	}
}
