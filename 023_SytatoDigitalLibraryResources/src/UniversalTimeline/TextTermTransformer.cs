using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Date;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline{// <summary>Converts occurrences of text matching terms in queries to be case- and accent-insensitive based on data type.</summary>
internal sealed class TextTermTransformer:QueryTreeTransformerBase{private readonly LanguageName m_preferredLanguage;// <summary>Transforms all text terms in the query.</summary>
public static QueryNode Convert(QueryNode node,LanguageName preferredLanguage){return new TextTermTransformer(preferredLanguage).Transform(node);}// <summary>Constructor</summary>
private TextTermTransformer(LanguageName preferredLanguage){m_preferredLanguage=preferredLanguage;}// <summary>IQueryTreeTransformer override.</summary>
/// <summary>
/// The apostrophe-stripped text is used in both kinds of new term below.
/// </summary>
protected override QueryTerm TransformTextTerm(TextQueryTerm termOriginal,IEnumerable<QueryTerm>seqAncestors){string strText=NormalizeText(termOriginal.Text);// Lowercase the fields
IEnumerable<QueryTermFields>enFieldsLowercase=GetFieldsAsLowercase(termOriginal);// Make sure the term has a language set
LanguageName language=termOriginal.Language??m_preferredLanguage;bool bInPhrase=seqAncestors.TryFirst(term=>term is PhraseQueryTerm,out QueryTerm ancestor);PhraseQueryTerm phrase=(PhraseQueryTerm)ancestor;// If this term originated from a wildcard clause in a Lucene-like query, then its match type will be Wildcard.
// Unfortunately TextMatch.Wildcard conflicts with other semantics of the MatchText function, making it almost
// useless for searching. As a hack, match it exactly. Wildcard searching will have to wait until the PBD is
// fully Unicode capable because we don't handle punctuation well.
if(termOriginal.Match==TextMatch.Wildcard){// Were we dealing with a wildcard?
// A wildcard term becomes an exact match when it stands alone or is the last term of a
// wildcard-origin phrase. Other wildcard terms inside phrases fall through with their match type
// unchanged.
if(!bInPhrase||phrase.Origin==PhraseOrigin.Wildcard&&phrase.GetTerm(phrase.TermCount-1)==termOriginal){return new TextQueryTerm(strText,language,TextMatch.Exact,termOriginal.CaseSensitivity,enFieldsLowercase,termOriginal.Markup,null);}}// At least one thing changed, so return a new term
// Fields are compared by reference, so a lowercased copy always counts as a change. Without any
// change, the original instance is returned.
if(strText!=termOriginal.Text||!object.Equals(enFieldsLowercase,termOriginal.Fields)||language!=termOriginal.Language){return new TextQueryTerm(strText,language,termOriginal.Match,termOriginal.CaseSensitivity,enFieldsLowercase,termOriginal.Markup,null);}return termOriginal;}// <summary>
/// We want to ignore apostrophes in contractions (e.g. "don't"). The query expander does this
/// by replacing them with spaces, but that doesn't work with multi-substring contractions like
/// "I'll" (desired term = "i", "will", actual term= "i", "", "ll"). Oh well. At least the typical
/// case ("can't") is fine.
/// </summary>
private static string NormalizeText(string strText){// Remove apostrophes
// Both the typographic and the ASCII apostrophe are removed, so "can’t" and "can't" both become
// "cant".
return strText.Replace("’","").Replace("'","");}// <summary>Gets the fields in lowercase.</summary>
/// <summary>
/// A new list is built only when some field name has uppercase letters; otherwise the original
/// list, or null, is returned as it is.
/// </summary>
private static IEnumerable<QueryTermFields>GetFieldsAsLowercase(PostingQueryTerm term){IList<QueryTermFields>fields=term.Fields;if(term.Fields!=null){if(term.Fields.Any(f=>f.FieldNames.Any(n=>n.ToLowerInvariant()!=n))){fields=term.Fields.Select(f=>new QueryTermFields(f.FieldNames.Select(n=>n.ToLowerInvariant()),f.Match)).ToList();}}return fields;}}}
