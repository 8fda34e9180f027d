namespace Sytato.DigitalLibrary {
/// <summary>
/// Defines a point within a resource that indexes well-known
/// locations within a resource.
/// </summary>
[Sytato.Utility.ObjectiveCVisibleAttribute()]
public abstract class ResourceMilestone : ResourceObject, System.IEquatable<ResourceMilestone>, System.IComparable<ResourceMilestone>, System.IComparable
{
/// <summary>
/// Saves details about this milestone's index to a string format.
/// </summary>
/// <returns>A string that represents this milestone index.</returns>
/// <remarks>
/// <para>
/// Save the index information to a string only after the milestone has been indexed and
/// while the same configuring resource is open.
/// </para>
/// <para>
/// The resulting information may be reloaded using <see cref="ResourceMilestoneIndexInfo.LoadFromString"/>
/// and used with <see cref="Resource.SetResourceMilestoneIndex"/> to configure the milestone's index.
/// </para>
/// </remarks>
public abstract string SaveToString ();
/// <summary>
/// Gets details about the index from which the milestone was produced.
/// </summary>
public abstract ResourceMilestoneIndex Index {get;}
/// <summary>
/// Gets the kind of milestone.
/// </summary>
public abstract ResourceMilestoneKind Kind {get;}
/// <summary>
/// Gets the range of text spanned by the milestone.
/// </summary>
public abstract ResourceTextRange TextRange {get;}
/// <summary>
/// Gets the previous milestone of the same kind, or <see langword="null"/> if unavailable.
/// </summary>
public abstract ResourceMilestone PreviousMilestone {get;}
/// <summary>
/// Gets the next milestone of the same kind, or <see langword="null"/> if unavailable.
/// </summary>
public abstract ResourceMilestone NextMilestone {get;}
/// <summary>
/// Gets the references to this point.  For example, the Bible Navigator entry
/// (1:1), notes in user materials at 32:1, user highlights at 3:0.1-1, etc.
/// </summary>
/// <remarks>
/// <para>
/// This property only applies to milestones of the <see cref="ResourceMilestoneKind.Reference"/> kind.
/// Other kinds of milestones will have no references.
/// </para>
/// </remarks>
public abstract System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.DataTypeReference> References {get;}
/// <summary>
/// Gets the list of headwords for this point.
/// </summary>
/// <remarks>
/// <para>
/// This property only applies to milestones of the <see cref="ResourceMilestoneKind.Headword"/> kind.
/// Other kinds of milestones will have no headwords.
/// </para>
/// </remarks>
public abstract System.Collections.ObjectModel.ReadOnlyCollection<string> Headwords {get;}
/// <summary>
/// Gets the indexed text offset position of this milestone.
/// </summary>
public abstract int IndexedOffset {get;}
/// <summary>
/// Gets the indexed text length of this milestone.  Returns 0 for any milestone which is not associated with anything, i.e., an End milestone to a window tag.
/// </summary>
public abstract int IndexedLength {get;}
/// <summary>
/// Compares this milestone to another milestone for equality.
/// </summary>
/// <param name="other">The object to compare against.</param>
/// <returns>True if both milestones are equal.</returns>
/// <remarks>
/// <para>
/// This method returns true if the other object is a ResourceMilestone,
/// and has equal (or are both null) Index and Range properties.
/// </para>
/// </remarks>
public abstract bool Equals (ResourceMilestone other);
/// <summary>
/// Compares this milestone to another formatted object for equality.
/// </summary>
/// <param name="obj">The object to compare against.</param>
/// <returns>True if both objects are equal.</returns>
/// <remarks>
/// <para>
/// This method returns true if the other object is a ResourceMilestone,
/// and has equal (or are both null) Index and Range properties.
/// </para>
/// </remarks>
public abstract override bool Equals (object obj);
/// <summary>
/// Gets the hash code for the milestone.
/// </summary>
/// <returns>The hash code.</returns>
public abstract override int GetHashCode ();
/// <summary>
/// Compares this milestone to another milestone for order.
/// </summary>
/// <param name="other">The object to compare against.</param>
public abstract int CompareTo (Sytato.DigitalLibrary.ResourceMilestone other);
/// <summary>
/// The non-generic CompareTo is explicit and delegates to the typed CompareTo through the shared
/// helper, so sorting through either interface orders milestones the same way.
/// </summary>
int System.IComparable.CompareTo (object obj) {
return Sytato.Utility.ComparableImpl.CompareToObject<Sytato.DigitalLibrary.ResourceMilestone>(this, obj);
}

/// <summary>
/// Gets a string representation of the milestone.
/// </summary>
/// <returns>The string representation.</returns>
public override string ToString () {
// Only Reference and Headword milestones have text. Any other kind prints "(error)" rather than
// throwing.
if (Kind == Sytato.DigitalLibrary.ResourceMilestoneKind.Reference)
{
// References is read once into a local, so the count check and the rendering use the same
// collection.
System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DataTypes.DataTypeReference> references = References;
// The empty case is handled first because the renderer's format is taken from the first
// reference's data type. All references are then rendered with that one data type's format in US
// English, so the output does not depend on the current culture.
if (references.Count == 0)
return "(no references)";
else
return references [0].DataType.GetFormatInfo(Sytato.Globalization.Culture.EnglishUS).RenderReferences(references, Sytato.DataTypes.DataTypeRenderStyle.Long).ToString();
}
else if (Kind == Sytato.DigitalLibrary.ResourceMilestoneKind.Headword) {
// Headwords is read once so the count and the join see the same list. Multiple headwords are
// joined with "; ".
System.Collections.ObjectModel.ReadOnlyCollection<string> headwords = Headwords;
if (headwords.Count == 0)
return "(no headwords)";
else
return Sytato.Utility.StringUtility.Join(headwords, "; ");
} else
return "(error)";
}
/// <summary>
/// Determines if two milestones are equal.
/// </summary>
/// <param name="left">The left object.</param>
/// <param name="right">The right object.</param>
/// <returns><see langword="true"/> if the milestones are equal.</returns>
public static bool operator == (Sytato.DigitalLibrary.ResourceMilestone left, Sytato.DigitalLibrary.ResourceMilestone right) {
// Equality goes through the shared helper rather than comparing references, so the operator
// follows the abstract Equals that subclasses provide.
return Sytato.Utility.ObjectImpl.OperatorEquality<Sytato.DigitalLibrary.ResourceMilestone>(left, right);
}
/// <summary>
/// Determines if two milestones are not equal.
/// </summary>
/// <param name="left">The left object.</param>
/// <param name="right">The right object.</param>
/// <returns><see langword="true"/> if the milestones are not equal.</returns>
public static bool operator != (Sytato.DigitalLibrary.ResourceMilestone left, Sytato.DigitalLibrary.ResourceMilestone right) {
// Inequality uses the matching helper, so != stays the exact opposite of ==.
return Sytato.Utility.ObjectImpl.OperatorInequality<Sytato.DigitalLibrary.ResourceMilestone>(left, right);
}
/// <summary>
/// Called by subclasses.
/// </summary>
/// <param name="resource">The owning resource.</param>
protected ResourceMilestone (Sytato.DigitalLibrary.Resource resource) : base(resource) { }
/// <summary>
/// Gets the position at the start of the milestone's text.
/// </summary>
public virtual Sytato.DigitalLibrary.ResourcePosition Position {
get { return TextRange.Position; }
}
/// <summary>
/// Gets the display articles holding the first and the last character of the milestone.
/// </summary>
public virtual void GetDisplayArticles (out Sytato.DigitalLibrary.ResourceDisplayArticle articleFirst, out Sytato.DigitalLibrary.ResourceDisplayArticle articleLast) {
articleFirst = Position.DisplayArticle;
articleLast = Resource.CreatePositionFromIndexedOffset(IndexedOffset + System.Math.Max(IndexedLength - 1, 0)).DisplayArticle;
}
} // class Sytato.DigitalLibrary.ResourceMilestone
} // namespace Sytato.DigitalLibrary
namespace Sytato.DigitalLibrary {
/// <summary>
/// Contains details about a <see cref="ResourceMilestoneIndex"/>.
/// </summary>
public sealed class ResourceMilestoneIndexInfo : System.IEquatable<ResourceMilestoneIndexInfo> {
/// <summary>
/// Loads the index information from a string.
/// </summary>
/// <param name="str">The string.</param>
/// <returns>The index information.</returns>
public static Sytato.DigitalLibrary.ResourceMilestoneIndexInfo LoadFromString (string str) {
// The expected format is "Kind;Name;Priority" with exactly three parts. For example,
// "Reference;X;2" gives Kind Reference, DataTypeName "X" and Priority 2. A name containing ';'
// yields more than three parts and is rejected. A null string throws when Split is called on it.
string[] parts = str.Split(new[] { ';' });
if (parts.Length != 3)
throw new System.FormatException (Sytato.Utility.StringUtility.FormatInvariant ("The string '{0}' has an invalid format.", str));
// XmlConvert parses the priority culture-independently. Non-numeric or out-of-range text throws
// instead of returning a default.
Sytato.DigitalLibrary.ResourceMilestoneIndexInfo info = new Sytato.DigitalLibrary.ResourceMilestoneIndexInfo { Kind = Sytato.Utility.EnumUtility.Parse<Sytato.DigitalLibrary.ResourceMilestoneKind>(parts [0]), Priority = System.Xml.XmlConvert.ToInt32 (parts [2]) };
// The middle part is read according to the kind, so the property for the other kind stays null.
// Kinds other than Reference and Headword are rejected even if the text parses as a valid enum
// value.
switch (info.Kind) {
case Sytato.DigitalLibrary.ResourceMilestoneKind.Reference:
info.DataTypeName = parts [1];
break;
case Sytato.DigitalLibrary.ResourceMilestoneKind.Headword:
info.HeadwordLanguage = new Sytato.Utility.LanguageName (parts [1]);
break;
default:
// The same message is used as for a wrong part count, so the error reports the whole input string.
throw new System.FormatException (Sytato.Utility.StringUtility.FormatInvariant ("The string '{0}' has an invalid format.", str));}

return info;
}
/// <summary>
/// Gets the kind of milestone for this index.
/// </summary>
public Sytato.DigitalLibrary.ResourceMilestoneKind Kind {get; private set;}
/// <summary>
/// Gets the name of the datatype used by a <see cref="ResourceMilestoneKind.Reference"/> milestone index.
/// </summary>
/// <remarks>
/// <para>
/// This property returns null for milestones of other kinds.
/// </para>
/// </remarks>
public string DataTypeName {get; private set;}
/// <summary>
/// Gets the language used by a <see cref="ResourceMilestoneKind.Headword"/> milestone index.
/// </summary>
/// <remarks>
/// <para>
/// This property returns null for milestones of other kinds.
/// </para>
/// </remarks>
public Sytato.Utility.LanguageName HeadwordLanguage {get; private set;}
/// <summary>
/// Gets the priority of the milestone.  A milestone with a priority of 0 is the default priority of
/// a normally indexed milestone.  A priority that is a higher number will override a milestone of
/// equal kind and the same position but a lower priority.
/// </summary>
public int Priority {get; private set;}
/// <summary>
/// Determines whether the specified object is equal to the current milestone index information.
/// </summary>
/// <param name="obj">The object to compare with the current milestone index information.</param>
/// <returns>
/// <para>
/// <see langword="true"/> if the specified object is equal to the current milestone index information; otherwise, <see langword="false"/>.
/// </para>
/// </returns>
public override bool Equals (object obj) {
// The "as" cast turns any other type into null, which the typed Equals treats as unequal.
return Equals (obj as Sytato.DigitalLibrary.ResourceMilestoneIndexInfo);
}
/// <summary>
/// Determines whether the specified <see cref="ResourceMilestoneIndexInfo"/> is equal to the current milestone index information.
/// </summary>
/// <param name="other">The <see cref="ResourceMilestoneIndexInfo"/> to compare with the current milestone index information.</param>
/// <returns>
/// <para>
/// <see langword="true"/> if the specified object is equal to the current milestone index information; otherwise, <see langword="false"/>.
/// </para>
/// </returns>
public bool Equals (Sytato.DigitalLibrary.ResourceMilestoneIndexInfo other) {
// Equality compares all four fields, so two indexes that differ only in priority are different.
// DataTypeName is compared with string ==, which is ordinal and case-sensitive.
return other != null && Kind == other.Kind && DataTypeName == other.DataTypeName && HeadwordLanguage == other.HeadwordLanguage && Priority == other.Priority;
}
/// <summary>
/// Serves as a hash function for a <see cref="ResourceMilestoneIndexInfo"/> object.
/// </summary>
/// <returns>
/// <para>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</para>
/// </returns>
public override int GetHashCode () {
// The hash combines exactly the fields compared in Equals, so equal instances hash alike. Null
// names and languages go through the helper rather than being dereferenced here.
return Sytato.Utility.HashCodeUtility.CombineHashCodes (Sytato.Utility.ObjectUtility.GetHashCode<Sytato.DigitalLibrary.ResourceMilestoneKind>(Kind), Sytato.Utility.ObjectUtility.GetHashCode<string>(DataTypeName), Sytato.Utility.ObjectUtility.GetHashCode<Sytato.Utility.LanguageName>(HeadwordLanguage), Sytato.Utility.ObjectUtility.GetHashCode<int>(Priority));
}
/// <summary>
/// The constructor is private, so instances come only from LoadFromString, and the private setters
/// keep them unchanged afterwards.
/// </summary>
/// <summary>
/// Creates the information of a reference index of the data type.
/// </summary>
public static Sytato.DigitalLibrary.ResourceMilestoneIndexInfo CreateForReferenceIndex (string strDataTypeName, int nPriority) {
return new Sytato.DigitalLibrary.ResourceMilestoneIndexInfo { Kind = Sytato.DigitalLibrary.ResourceMilestoneKind.Reference, DataTypeName = strDataTypeName, Priority = nPriority };
}
/// <summary>
/// Creates the information of a headword index in the language.
/// </summary>
public static Sytato.DigitalLibrary.ResourceMilestoneIndexInfo CreateForHeadwordIndex (Sytato.Utility.LanguageName language, int nPriority) {
return new Sytato.DigitalLibrary.ResourceMilestoneIndexInfo { Kind = Sytato.DigitalLibrary.ResourceMilestoneKind.Headword, HeadwordLanguage = language, Priority = nPriority };
}
private ResourceMilestoneIndexInfo () {}
} // class Sytato.DigitalLibrary.ResourceMilestoneIndexInfo
} // namespace Sytato.DigitalLibrary
namespace Sytato.DigitalLibrary {
/// <summary>
/// Constructs queries for milestone determination.
/// </summary>
public sealed class ResourceMilestoneQuery {
/// <summary>
/// An empty query; set <see cref="Reference"/>.
/// </summary>
public ResourceMilestoneQuery () {}
/// <summary>
/// A query for the milestones of a reference.
/// </summary>
public ResourceMilestoneQuery (Sytato.DataTypes.DataTypeReference reference) {
m_reference = reference;
}
/// <summary>
/// A query for the milestones of a headword in a language.
/// </summary>
public ResourceMilestoneQuery (string strHeadword, Sytato.Utility.LanguageName headwordLanguage) {
m_headword = strHeadword;
m_headwordLanguage = headwordLanguage;
}
/// <summary>
/// Gets the reference for performing milestone lookup.
/// </summary>
public Sytato.DataTypes.DataTypeReference Reference {
get { return m_reference;}
set { m_reference = value;}
}
private Sytato.DataTypes.DataTypeReference m_reference;
/// <summary>
/// Gets the explicit reference to use for constructing windows after a successful query.
/// </summary>
public Sytato.DataTypes.DataTypeReference OverrideReference {
get { return m_overrideReference;}
set { m_overrideReference = value;}
}
private Sytato.DataTypes.DataTypeReference m_overrideReference;
/// <summary>
/// Gets whether to allow the milestone closest to the requested
/// location to be returned if no milestone matches the location
/// exactly.
/// </summary>
public bool AllowFallback {
get { return m_allowFallback;}
set { m_allowFallback = value;}
}
private bool m_allowFallback;
public string Headword {
get { return m_headword;}
}
readonly private string m_headword;
public Sytato.Utility.LanguageName? HeadwordLanguage {
get { return m_headwordLanguage;}
}
readonly private Sytato.Utility.LanguageName? m_headwordLanguage;
/// <summary>
/// Gets or sets whether headwords that start with <see cref="Headword"/> match too.
/// </summary>
public bool IsHeadwordPrefix {
get { return m_isHeadwordPrefix;}
set { m_isHeadwordPrefix = value;}
}
private bool m_isHeadwordPrefix;
/// <summary>
/// Gets or sets the most results to return; null for no limit.
/// </summary>
public int? MaxResults {
get { return m_maxResults;}
set { m_maxResults = value;}
}
private int? m_maxResults;
}
/// <summary>
/// Contains the result of <see cref="ResourceMilestoneQuery"/>.
/// </summary>
public sealed class ResourceMilestoneQueryResult {
/// <summary>
/// Creates a new <see cref="ResourceMilestoneQueryResult"/> representing
/// a Reference milestone query result.
/// </summary>
/// <param name="range">The range of the resulting milestone.</param>
/// <param name="reference">The reference of the resulting milestone.</param>
/// <param name="bIsFallback">Whether the query used the fallback.</param>
public ResourceMilestoneQueryResult (Sytato.DigitalLibrary.ResourceMilestoneRange range, Sytato.DataTypes.DataTypeReference reference, bool bIsFallback): this(range, reference, null, bIsFallback) {}
/// <summary>
/// Creates a new <see cref="ResourceMilestoneQueryResult"/> representing
/// a Headword milestone query result.
/// </summary>
public ResourceMilestoneQueryResult (Sytato.DigitalLibrary.ResourceMilestoneRange range, string headword, bool bIsFallback): this(range, null, headword, bIsFallback) {}
private ResourceMilestoneQueryResult (Sytato.DigitalLibrary.ResourceMilestoneRange range, Sytato.DataTypes.DataTypeReference reference, string headword, bool isFallback) {
// All four values are stored as given, with no checks, and are readonly afterwards.
this.m_range = range;
this.m_reference = reference;
this.m_headword = headword;
this.m_isFallback = isFallback;
}
public Sytato.DigitalLibrary.ResourceMilestoneRange Range {
get { return m_range;}
}
public Sytato.DataTypes.DataTypeReference Reference {
get { return m_reference;}
}
public string Headword {
get { return m_headword;}
}
public bool IsFallback {
get { return m_isFallback;}
}
readonly private Sytato.DigitalLibrary.ResourceMilestoneRange m_range;
readonly private Sytato.DataTypes.DataTypeReference m_reference;
readonly private string m_headword;
readonly private bool m_isFallback;
}
} // namespace Sytato.DigitalLibrary
namespace Sytato.DigitalLibrary {
/// <summary>
/// A base class for resource objects.
/// </summary>
public abstract class ResourceObject {
/// <summary>
/// Gets the owning resource.
/// </summary>
public Sytato.DigitalLibrary.Resource Resource {
get { return m_resource;}
}
readonly private Sytato.DigitalLibrary.Resource m_resource;
/// <summary>
/// Constructor called by subclasses.
/// </summary>
/// <param name="resource">The owning resource.</param>
protected ResourceObject (Sytato.DigitalLibrary.Resource resource) {
// The owner is stored without a null check and cannot change, because the field is readonly.
m_resource = resource;
}
/// <summary>
/// Verifies that the resource object refers to the resource for which it was
/// created.
/// </summary>
/// <param name="resource">The resource.</param>
/// <param name="strArgName">The name of the resource argument for exceptions.</param>
protected void VerifyArgumentResource (Sytato.DigitalLibrary.Resource resource, string strArgName) {
// The argument is checked against the owner captured at construction. This lets members reject
// objects that belong to a different resource.
Sytato.DigitalLibrary.ResourceUtility.VerifyArgumentResource (resource, m_resource, strArgName);
}
}
} // namespace Sytato.DigitalLibrary
namespace Sytato.DigitalLibrary {
/// <summary>
/// A collection of settings that affect how rich text is obtained from resources.
/// </summary>
public sealed class ResourceRichTextSettings {
/// <summary>
/// Gets or sets whether runs keep the font family the resource gives them.
/// </summary>
public bool IncludeFontFamily {
get { return m_includeFontFamily;}
set { m_includeFontFamily = value;}
}
private bool m_includeFontFamily;
/// <summary>
/// Gets a copy of the settings, to change without touching these.
/// </summary>
public Sytato.DigitalLibrary.ResourceRichTextSettings Clone () {
return (Sytato.DigitalLibrary.ResourceRichTextSettings) MemberwiseClone();
}
/// <summary>
/// Gets whether to keep the tags of the rich text's runs (the filter leaves them as they are).
/// </summary>
public bool IncludeTags {
get { return m_includeTags;}
set { m_includeTags = value;}
}
private bool m_includeTags;
/// <summary>
/// Gets whether to include resource anchors in the rich text.
/// </summary>
public bool IncludeAnchors {
get { return m_includeAnchors;}
set { m_includeAnchors = value;}
}
private bool m_includeAnchors;
/// <summary>
/// Gets whether to exclude milestone elements from the rich text.
/// </summary>
public bool ExcludeMilestones {
get { return m_excludeMilestones;}
set { m_excludeMilestones = value;}
}
private bool m_excludeMilestones;
/// <summary>
/// Gets whether to exclude field elements from the rich text.
/// </summary>
public bool ExcludeFields {
get { return m_excludeFields;}
set { m_excludeFields = value;}
}
private bool m_excludeFields;
/// <summary>
/// Gets whether to exclude link elements from the rich text.
/// </summary>
public bool ExcludeLinks {
get { return m_excludeLinks;}
set { m_excludeLinks = value;}
}
private bool m_excludeLinks;
/// <summary>
/// Gets whether to exclude data elements from the rich text.
/// </summary>
public bool ExcludeData {
get { return m_excludeData;}
set { m_excludeData = value;}
}
private bool m_excludeData;
/// <summary>
/// Gets whether to exclude alternate text elements from the rich text.
/// </summary>
public bool ExcludeAlternateText {
get { return m_excludeAlternateText;}
set { m_excludeAlternateText = value;}
}
private bool m_excludeAlternateText;
/// <summary>
/// Gets how to handle interlinear resources.
/// </summary>
public Sytato.DigitalLibrary.ResourceRichTextInterlinearSetting InterlinearSetting {
get { return m_interlinearSetting;}
set { m_interlinearSetting = value;}
}
private Sytato.DigitalLibrary.ResourceRichTextInterlinearSetting m_interlinearSetting;
/// <summary>
/// Gets the font mappings to apply, or null if none.
/// </summary>
public Sytato.DigitalLibrary.ResourceRichTextFontMappings FontMappings {
get { return m_fontMappings;}
set { m_fontMappings = value;}
}
private Sytato.DigitalLibrary.ResourceRichTextFontMappings m_fontMappings;
/// <summary>
/// Gets whether to include only inline runs (excludes paragraph and section structure,
/// footnotes, annotations, etc).
/// </summary>
public bool InlinesOnly {
get { return m_inlinesOnly;}
set { m_inlinesOnly = value;}
}
private bool m_inlinesOnly;
/// <summary>
/// Gets whether to include Lorvinix Input Run elements.
/// </summary>
public bool IncludeInputRuns {
get { return m_includeInputRuns;}
set { m_includeInputRuns = value;}
}
private bool m_includeInputRuns;
/// <summary>
/// Gets elements to include at the end of paragraphs when <see cref="InlinesOnly"/> is enabled.
/// </summary>
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> ParagraphEnd {
get { return m_paragraphEnd;}
set { m_paragraphEnd = value;}
}
private System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> m_paragraphEnd;
/// <summary>
/// Gets elements to include at line breaks when <see cref="InlinesOnly"/> is enabled.
/// </summary>
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> LineBreak {
get { return m_lineBreak;}
set { m_lineBreak = value;}
}
private System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> m_lineBreak;
/// <summary>
/// Gets the preferred source for dynamic translation queries, or <see langword="null"/>
/// to leave the setting alone.
/// </summary>
public string PreferredDynamicTranslationSource {
get { return m_preferredDynamicTranslationSource;}
set { m_preferredDynamicTranslationSource = value;}
}
private string m_preferredDynamicTranslationSource;
/// <summary>
/// Gets whether all properties are equal to the default.
/// </summary>
/// <remarks>
/// <para>
/// This method returns true if all other properties are <see langword="false"/> or
/// <see langword="null"/>.
/// </para>
/// </remarks>
public bool IsDefault {
// Default means every flag is false, every reference is null, and InterlinearSetting is Full. Any
// other interlinear setting makes the settings non-default even though it is not a flag.
get { return !IncludeAnchors && !ExcludeMilestones && !ExcludeFields && !ExcludeLinks && !ExcludeData && !ExcludeAlternateText && !InlinesOnly && !IncludeInputRuns && FontMappings == null && InterlinearSetting == ResourceRichTextInterlinearSetting.Full && ParagraphEnd == null && LineBreak == null && PreferredDynamicTranslationSource == null;}
}
/// <summary>
/// Creates a filter based on the resource settings.
/// </summary>
/// <returns>The created filter.</returns>
public Sytato.RichText.Filters.RichTextFilter CreateRichTextFilter () {
// A chain is always returned, even when no filter is added, so callers never get null.
Sytato.RichText.Filters.RichTextFilterChain filter = new Sytato.RichText.Filters.RichTextFilterChain();
// Filters go into the chain in this order: interlinear top line, then inlines-only, then element
// removal.
if (InterlinearSetting == Sytato.DigitalLibrary.ResourceRichTextInterlinearSetting.TopLine)
filter.Filters.Add(new Sytato.RichText.Filters.RichTextInterlinearTopLineFilter());

// ParagraphEnd and LineBreak are passed on only in inlines-only mode and are ignored otherwise.
if (InlinesOnly)
filter.Filters.Add(new Sytato.RichText.Filters.RichTextInlinesOnlyFilter{ ParagraphEnd = ParagraphEnd, LineBreak = LineBreak });

// The settings are copied into locals so the delegate captures these values instead of reading the
// properties each time it runs. The anchor flag is inverted because anchors are opt-in while the
// other elements are opt-out.
bool bExcludeAnchors = !IncludeAnchors;
bool bExcludeMilestones = ExcludeMilestones;
bool bExcludeFields = ExcludeFields;
bool bExcludeLinks = ExcludeLinks;
bool bExcludeData = ExcludeData;
bool bExcludeAlternateText = ExcludeAlternateText;
bool bInlinesOnly = InlinesOnly;
// The removal filter is added only when at least one exclusion applies or InlinesOnly is set. With
// InlinesOnly alone, every exclude flag is false, so only the anchor test in the callback can
// remove an element.
if (bExcludeAnchors || bExcludeMilestones || bExcludeFields || bExcludeLinks || bExcludeData || bExcludeAlternateText || bInlinesOnly)
filter.Filters.Add(new Sytato.RichText.Filters.RichTextRemoveElementsFilter { RemoveElementCallback = delegate(Sytato.RichText.RichTextElement elem) { if (bExcludeAnchors && elem is Sytato.DigitalLibrary.RichText.RichTextResourceAnchor)
return true;

// Start and end markers are removed together, so the output never keeps one half of a milestone
// pair.
if (bExcludeMilestones) {
if (elem is Sytato.DataTypes.RichText.RichTextMilestoneStart || elem is Sytato.DataTypes.RichText.RichTextMilestoneEnd)
return true;

}if (bExcludeFields && elem is Sytato.RichText.RichTextField)
return true;

// When both flags are off this block is never reached. With only ExcludeData set, non-link data is
// removed and links stay. With ExcludeLinks set, links are always removed, and non-link data goes
// too only if ExcludeData is also set. So (links, data) = (false, true) removes non-links, (true,
// false) removes links only, and (true, true) removes every RichTextData.
if ((bExcludeLinks || bExcludeData) && elem is Sytato.RichText.RichTextData) {
if (!bExcludeLinks)
return !Sytato.RichText.RichTextUtility.IsLink(elem);

// Reached only when ExcludeLinks is true. It removes everything if data is also excluded,
// otherwise only elements that IsLink reports as links.
return bExcludeData || Sytato.RichText.RichTextUtility.IsLink(elem);
}if (bExcludeAlternateText && elem is Sytato.RichText.RichTextAlternate)
return true;

return false; } });

return filter;
}
} // class Sytato.DigitalLibrary.ResourceRichTextSettings
} // namespace Sytato.DigitalLibrary
namespace Sytato.DigitalLibrary {
/// <summary>
/// This is the abstract range of text within one resource. Equality, ordering and the set
/// operations are supplied by subclasses. The protected Core methods have to keep the documented
/// size rules: expansion never shrinks a range, and moving never grows one.
/// </summary>
[Sytato.Utility.ObjectiveCVisibleAttribute()]
public abstract class ResourceTextRange : ResourceObject, System.IEquatable<ResourceTextRange>, System.IComparable<ResourceTextRange>, System.IComparable
{
/// <summary>
/// Whether the range is empty (containing no content)
/// </summary>
public abstract bool IsEmpty {get;}
/// <summary>
/// The starting point for the text range, as a zero-length text range
/// </summary>
public abstract ResourceTextRange Start {get;}
/// <summary>
/// The ending point for the text range, as a zero-length text range
/// </summary>
public abstract ResourceTextRange End {get;}
/// <summary>
/// Hybrid text offset and length value.  This value, when combined with the HasUnindexedContent property, can reveal
/// details about the text location.
/// </summary>
public abstract int IndexedOffset {get;}
/// <summary>
/// Hybrid text offset and length value.  This value, when combined with the HasUnindexedContent property, can reveal
/// details about the text location.
/// </summary>
public abstract int IndexedLength {get;}
/// <summary>
/// Saves the range to a string.
/// </summary>
/// <returns>The saved string.</returns>
public abstract string SaveToString ();
/// <summary>
/// Determines whether the specified <see cref="ResourceTextRange"/> is equal to the current text range.
/// </summary>
/// <param name="other">The <see cref="ResourceTextRange"/> to compare with the current text range.</param>
/// <returns>
/// <para>
/// <see langword="True"/> if the specified object is equal to the current text range; otherwise, <see langword="false"/>.
/// </para>
/// </returns>
public abstract bool Equals (ResourceTextRange other);
/// <summary>
/// Determines whether the specified object is equal to the current text range.
/// </summary>
/// <param name="obj">The object to compare with the current text range.</param>
/// <returns>
/// <para>
/// <see langword="true"/> if the specified object is equal to the current text range; otherwise, <see langword="false"/>.
/// </para>
/// </returns>
public abstract override bool Equals (object obj);
/// <summary>
/// Serves as a hash function for a <see cref="ResourceTextRange"/> object.
/// </summary>
/// <returns>
/// <para>
/// A hash code for this instance that is suitable for use in hashing algorithms and data
/// structures such as a hash table.
/// </para>
/// </returns>
public abstract override int GetHashCode ();
/// <summary>
/// Compares this text range to another text range for order
/// </summary>
/// <param name="other">The other object to compare against</param>
/// <returns>0 if equal, less than 0 if <c>this</c> is less than <paramref name="other"/>, and greater than 0 if <c>this</c> is greater than <paramref name="other"/></returns>
public abstract int CompareTo(Sytato.DigitalLibrary.ResourceTextRange other);
/// <summary>
/// As with milestones, the non-generic comparison forwards to the typed CompareTo through the
/// shared helper.
/// </summary>
int System.IComparable.CompareTo (object obj) {
return Sytato.Utility.ComparableImpl.CompareToObject<Sytato.DigitalLibrary.ResourceTextRange>(this, obj);
}
public static bool operator <(Sytato.DigitalLibrary.ResourceTextRange left, Sytato.DigitalLibrary.ResourceTextRange right) {
return Sytato.Utility.ComparableImpl.OperatorLessThan(left, right);
}
public static bool operator >(Sytato.DigitalLibrary.ResourceTextRange left, Sytato.DigitalLibrary.ResourceTextRange right) {
return Sytato.Utility.ComparableImpl.OperatorGreaterThan(left, right);
}
public static bool operator <=(Sytato.DigitalLibrary.ResourceTextRange left, Sytato.DigitalLibrary.ResourceTextRange right) {
return Sytato.Utility.ComparableImpl.OperatorLessThanOrEqual(left, right);
}
public static bool operator >=(Sytato.DigitalLibrary.ResourceTextRange left, Sytato.DigitalLibrary.ResourceTextRange right) {
return Sytato.Utility.ComparableImpl.OperatorGreaterThanOrEqual(left, right);
}

/// <summary>
/// Expands the range to encompass the specified unit of text.
/// </summary>
/// <param name="unit">The text unit to encompass.</param>
/// <returns>The expanded range.</returns>
/// <remarks>
/// <para>
/// The result always contains the original range but may be larger if the
/// expansion causes the range to include more data.  Note that the opposite
/// operation, <see cref="MoveCore"/>, is guaranteed to return a range that is
/// the same size or smaller.
/// </para>
/// <para>
/// The implementation is expected to obey the definition of the unit but
/// is not expected to compose currently.
/// </para>
/// </remarks>
protected abstract Sytato.DigitalLibrary.ResourceTextRange ExpandCore(Sytato.DigitalLibrary.ResourceTextUnit unit);
/// <summary>
/// Moves the range by a quantity of units of text.
/// </summary>
/// <param name="unit">The text unit.</param>
/// <param name="nUnitsToMove">The number of units of text to move the range,
/// or zero to have no effect.  The range is truncated at the end of the book
/// if specified number of units can not be reached.</param>
/// <returns>The moved range.</returns>
/// <remarks>
/// <para>
/// The result is always a new range of the same size or smaller.  To expand the range,
/// use <see cref="ExpandCore"/> instead.
/// </para>
/// <para>
/// The implementation is expected to obey the definition of the unit but
/// is not expected to compose currently.
/// </para>
/// </remarks>
protected abstract Sytato.DigitalLibrary.ResourceTextRange MoveCore(Sytato.DigitalLibrary.ResourceTextUnit unit, int nUnitsToMove);
/// <summary>
/// Finds the first instance of some text from the specified range.
/// </summary>
/// <param name="strFindText">The text to find.</param>
/// <param name="direction">The direction of the search.</param>
/// <param name="state">The work state.</param>
/// <returns>
/// <para>
/// The text range that was found, or an empty range if none was found.
/// </para>
/// </returns>
protected abstract Sytato.DigitalLibrary.ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction, Sytato.Utility.Threading.IWorkState state);
/// <summary>
/// Finds one or more pieces of text within a range.
/// </summary>
/// <param name="seqText">The text to find.</param>
/// <param name="strFieldFilter">The field filter.</param>
/// <returns>
/// <para>
/// The text ranges that were found, which may be empty if not present within range.
/// </para>
/// </returns>
protected abstract System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.ResourceTextRange> MultiFindTextCore(System.Collections.Generic.IEnumerable<string> seqText, string strFieldFilter);
/// <summary>
/// Finds out if this range intersects another.
/// </summary>
/// <param name="tr">The other range</param>
/// <returns>True if the two ranges intersect, false otherwise.</returns>
protected abstract bool IntersectsCore(Sytato.DigitalLibrary.ResourceTextRange tr);
/// <summary>
/// Gets the intersection of two text ranges.
/// </summary>
/// <param name="tr">The other range</param>
/// <returns>The result of the intersection, which will be empty if there was no overlap</returns>
/// <remarks>
/// <para>
/// The text range intersection is all textual ranges in both of the input ranges.  For a
/// description text ranges in general, see <see cref="ResourceTextRange"/>.
/// </para>
/// </remarks>
protected abstract Sytato.DigitalLibrary.ResourceTextRange IntersectCore(Sytato.DigitalLibrary.ResourceTextRange tr);
/// <summary>
/// Gets the union of two text ranges.
/// </summary>
/// <param name="tr">The other range</param>
/// <returns>The result of the union.</returns>
/// <remarks>
/// <para>
/// The text range union is all textual ranges in either of the input ranges.  For a description
/// text ranges in general, see <see cref="ResourceTextRange"/>.
/// </para>
/// </remarks>
protected abstract Sytato.DigitalLibrary.ResourceTextRange UnionCore(Sytato.DigitalLibrary.ResourceTextRange tr);
/// <summary>
/// Gets the difference between two text ranges.
/// </summary>
/// <param name="tr">The text range to subtract.</param>
/// <returns> The list of text ranges that remain after the
/// operation, which will be empty if no text range results.</returns>
/// <remarks>
/// <para>
/// The text range minus is all textual ranges in this range but not in the given range.  For a
/// description text ranges in general, see <see cref="ResourceTextRange"/>.
/// </para>
/// </remarks>
protected abstract System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.ResourceTextRange> MinusCore(Sytato.DigitalLibrary.ResourceTextRange tr);
/// <summary>
/// Gets the rich text content from a text range by gathering the rich text from all
/// overlapping content ranges.
/// </summary>
/// <param name="settings">Rich text settings, or null for default settings.</param>
/// <param name="state">The work state.</param>
/// <returns>The collection of rich text content elements.</returns>
protected abstract System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> GetRichTextContentCore(Sytato.DigitalLibrary.ResourceRichTextSettings settings, Sytato.Utility.Threading.IWorkState state);
/// <summary>
/// Determines whether two text ranges are equal.
/// </summary>
/// <param name="left">The left <see cref="ResourceTextRange"/>.</param>
/// <param name="right">The right <see cref="ResourceTextRange"/>.</param>
/// <returns>
/// <para>
/// <see langword="true"/> if the specified <see cref="ResourceTextRange"/>s are equal; otherwise, <see langword="false"/>.
/// </para>
/// </returns>
public static bool operator == (Sytato.DigitalLibrary.ResourceTextRange left, Sytato.DigitalLibrary.ResourceTextRange right) {
// The operator relies on the subclass Equals through the shared helper, so two distinct range
// objects over the same text can compare equal.
return Sytato.Utility.ObjectImpl.OperatorEquality<Sytato.DigitalLibrary.ResourceTextRange>(left, right);
}
/// <summary>
/// Determines whether two text ranges are not equal.
/// </summary>
/// <param name="left">The left <see cref="ResourceTextRange"/>.</param>
/// <param name="right">The right <see cref="ResourceTextRange"/>.</param>
/// <returns>
/// <para>
/// <see langword="true"/> if the specified <see cref="ResourceTextRange"/>s are not equal; otherwise, <see langword="false"/>.
/// </para>
/// </returns>
public static bool operator != (Sytato.DigitalLibrary.ResourceTextRange left, Sytato.DigitalLibrary.ResourceTextRange right) {
// This is paired with == through the same helper, so both operators use the same equality rules.
return Sytato.Utility.ObjectImpl.OperatorInequality<Sytato.DigitalLibrary.ResourceTextRange>(left, right);
}
/// <summary>
/// Constructs a new <see cref="ResourceTextRange"/>.
/// </summary>
/// <param name="resource">The resource this text range belongs.</param>
protected ResourceTextRange (Sytato.DigitalLibrary.Resource resource) : base(resource) { }
/// <summary>
/// Gets the position at the start of the range.
/// </summary>
public abstract Sytato.DigitalLibrary.ResourcePosition Position {get;}
/// <summary>
/// Gets the range grown to whole units (never smaller than this range).
/// </summary>
public Sytato.DigitalLibrary.ResourceTextRange Expand (Sytato.DigitalLibrary.ResourceTextUnit unit) {
return ExpandCore(unit);
}
/// <summary>
/// Gets the range moved by a number of units (negative moves back; never larger than this range).
/// </summary>
public Sytato.DigitalLibrary.ResourceTextRange Move (Sytato.DigitalLibrary.ResourceTextUnit unit, int nUnitsToMove) {
return MoveCore(unit, nUnitsToMove);
}
/// <summary>
/// Finds the text near this range in the direction, or returns null.
/// </summary>
public Sytato.DigitalLibrary.ResourceTextRange FindNearby (string strFindText, Sytato.DigitalLibrary.TextDirection direction) {
if (strFindText == null)
throw new System.ArgumentNullException ("strFindText");
return FindNearbyCore(strFindText, direction, Sytato.Utility.Threading.WorkState.None);
}
/// <summary>
/// Finds each of the texts within this range (in the field, if one is named).
/// </summary>
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.ResourceTextRange> MultiFindText (System.Collections.Generic.IEnumerable<string> seqText, string strFieldFilter) {
if (seqText == null)
throw new System.ArgumentNullException ("seqText");
return MultiFindTextCore(seqText, strFieldFilter);
}
public bool Intersects (Sytato.DigitalLibrary.ResourceTextRange tr) {
VerifyArgumentResource (tr.Resource, "tr");
return IntersectsCore(tr);
}
public Sytato.DigitalLibrary.ResourceTextRange Intersect (Sytato.DigitalLibrary.ResourceTextRange tr) {
VerifyArgumentResource (tr.Resource, "tr");
return IntersectCore(tr);
}
/// <summary>
/// Gets the range from the start of the earlier range to the end of the later one.
/// </summary>
public Sytato.DigitalLibrary.ResourceTextRange Union (Sytato.DigitalLibrary.ResourceTextRange tr) {
VerifyArgumentResource (tr.Resource, "tr");
return UnionCore(tr);
}
/// <summary>
/// Gets what is left of this range without the other (none, one or two ranges).
/// </summary>
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.DigitalLibrary.ResourceTextRange> Minus (Sytato.DigitalLibrary.ResourceTextRange tr) {
VerifyArgumentResource (tr.Resource, "tr");
return MinusCore(tr);
}
/// <summary>
/// Gets the rich text of the range with the default settings.
/// </summary>
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> GetRichTextContent () {
return GetRichTextContent(new Sytato.DigitalLibrary.ResourceRichTextSettings(), Sytato.Utility.Threading.WorkState.None);
}
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> GetRichTextContent (Sytato.Utility.Threading.IWorkState state) {
return GetRichTextContent(new Sytato.DigitalLibrary.ResourceRichTextSettings(), state);
}
public System.Collections.ObjectModel.ReadOnlyCollection<Sytato.RichText.RichTextElement> GetRichTextContent (Sytato.DigitalLibrary.ResourceRichTextSettings settings, Sytato.Utility.Threading.IWorkState state) {
return GetRichTextContentCore(settings ?? new Sytato.DigitalLibrary.ResourceRichTextSettings(), state);
}
} // class Sytato.DigitalLibrary.ResourceTextRange
} // namespace Sytato.DigitalLibrary
namespace Sytato.DigitalLibrary {
/// <summary>
/// Represents an exception when an operation cannot be performed because the
/// version of a resource does not support the operation.
/// </summary>
[System.Serializable()]
public sealed class ResourceVersionException : System.Exception {
/// <summary>
/// Creates a new ResourceVersionException.
/// </summary>
public ResourceVersionException () : base ("This operation could not be performed with this version of the resource.") {}
/// <summary>
/// Creates a new ResourceVersionException with the specified message.
/// </summary>
public ResourceVersionException (string message) : base (message) {}
/// <summary>
/// This constructor is for deserialization only. It is private because the class is sealed and no
/// subclass needs it.
/// </summary>
private ResourceVersionException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
} // class Sytato.DigitalLibrary.ResourceVersionException
} // namespace Sytato.DigitalLibrary
