#region Using Directives

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Xilium.CefGlue;

#endregion

namespace Lorvinix.WebBrowser.CefSupport
{
	/// <summary>
	/// CEF handler for request events.
	/// </summary>
	internal sealed class LorvinixRequestHandler : CefRequestHandler
	{
		#region Private Fields

		private ReadOnlyCollection<string> m_whitelistUriPatterns;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvinixRequestHandler"/> class.
		/// </summary>
		public LorvinixRequestHandler()
		{
			m_whitelistUriPatterns = ListUtility.CreateReadOnlyCollection<string>();
		}

		#endregion

		public void SetUriWhitelist(System.Collections.Generic.IEnumerable<string> uriPatterns)
		{
			m_whitelistUriPatterns = EnumerableUtility.EmptyIfNull(uriPatterns).ToReadOnlyCollection();
		}

		#region Overrides

		/// <summary>
		/// Returning true cancels navigation; so these three app schemes can never be browsed to,
		/// while all other schemes are allowed.
		/// </summary>
		protected override bool OnBeforeBrowse(CefBrowser browser, CefFrame frame, CefRequest request, bool isRedirect)
		{
			// Throws UriFormatException if the request URL is not an absolute URI.
			Uri uri = new Uri(request.Url);
			if (uri.Scheme == "logosref" || uri.Scheme == "logosres" || uri.Scheme == "lorvinix4")
				return true;

			return false;
		}

		protected override bool OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request)
		{
			string url = request.Url;

			// A resource loads only if its full URL matches a whitelist pattern; true here cancels
			// it, false lets it load.
			return !m_whitelistUriPatterns.Any(x => WildcardCompare(x, url));
		}

		#endregion

		#region Private Static Methods

		/// <summary>
		/// Wildcard match algorithm.
		/// ? matches a single character, * matches an indefinite number of characters.
		/// </summary>
		/// <param name="wildcardTemplate">The pattern to match.</param>
		/// <param name="source">The source string to test.</param>
		/// <returns>
		/// <c>true</c> if the source string matches the pattern; otherwise, <c>false</c>.
		/// </returns>
		private static bool WildcardCompare(string wildcardTemplate, string source)
		{
			// A null or empty pattern matches only an empty URL.
			if (string.IsNullOrEmpty(wildcardTemplate))
			{
				// An empty pattern only matches an empty string.
				return source.Length == 0;
			}

			int iTmpl = 0, iSrc = 0; // indexes into wildcardTemplate and source.
			int tmplLength = wildcardTemplate.Length;
			int srcLength = source.Length;

			// Advance through the strings until we've found a wildcard.
			while (iTmpl < tmplLength && iSrc < srcLength && wildcardTemplate[iTmpl] != '*')
			{
				// The template must either "match anything" or match the literal character.
				char indicator = wildcardTemplate[iTmpl];
				if (indicator != '?' && indicator != source[iSrc])
					return false;

				iTmpl++;
				iSrc++;
			}

			// The position after the last wildcard and its counterpart in the source.
			int locatedWildcard = 0, sourceCounterpart = 0;
			// Greedy match with one backtrack point. For example, "a*c" against "abc": the star is
			// remembered at index 2, 'c' fails against 'b', so the star absorbs 'b' and then 'c'
			// matches.
			while (iTmpl < tmplLength && iSrc < srcLength)
			{
				char indicator = wildcardTemplate[iTmpl];
				if (indicator == '*')
				{
					// Skip past the wildcard; a trailing wildcard matches the rest.
					iTmpl++;
					if (iTmpl == tmplLength)
						return true;

					// Remember the wildcard location.
					locatedWildcard = iTmpl;
					// Here the source index is unchanged, so the position recorded is one past it,
					// ready for the next retry.
					sourceCounterpart = iSrc + 1;
				}
				else if (indicator == '?' || indicator == source[iSrc])
				{
					// It matched literal characters or matched "any character".
					iTmpl++;
					iSrc++;
				}
				else
				{
					// Two unequal literal characters; backtrack to the last wildcard
					// and let it absorb one more character of the source.
					iTmpl = locatedWildcard;
					iSrc = sourceCounterpart;
					// Each failed retry lets the last star absorb one more source character, so
					// the loop always ends.
					sourceCounterpart++;
				}
			}

			// Trim out superfluous asterisks.
			while (iTmpl < tmplLength && wildcardTemplate[iTmpl] == '*')
				iTmpl++;

			// The comparison succeeds if both strings are exhausted.
			return iTmpl == tmplLength && iSrc == srcLength;
		}

		#endregion
	}
}
