using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Holds the string keys that mark what a resource offers. The values are matched as stored, so
	/// renaming one breaks lookups of resources already marked with it.
	/// </summary>
	public static class CommonResourceTraits
	{
		/// <summary>
		/// Unlike the other feature keys, this one carries no "feature:" prefix.
		/// </summary>
		public const string GreekSeptuagint = "greek-septuagint";
		public const string SeptuagintTranslation = "feature:septuagint-translation";
		public const string BibleBookGuide = "feature:bible-book-guide";
		public const string CulturalConcepts = "feature:cultural-concepts";
		public const string LiteraryTyping = "feature:literary-typing";

		/// <summary><para>
		/// Identifies a saints index, which is some index that can be used to retrieve the saints related to the resource.
		/// </para><para>Should be assigned to the id of one index on the resource.</para><para>
		/// The default value is null, which indicates no value has been assigned as the saints index.
		/// </para></summary>
		public const string SaintsIndexResource = "verbum-saints-index";

		/// <summary><para>
		/// Identifies a saints resource, which is a resource that contains data about saints.
		/// </para><para>Should be assigned to the resource id of the resource.</para><para>
		/// The default value is null, which indicates no value has been assigned as the saints resource.
		/// </para></summary>
		public const string SaintsResource = "saints-resource";

		/// <summary>
		/// If a (bible) resource has a date morph, it should have this trait assigned to true.
		/// </summary>
		public const string SupportsDate = "supports-date";

		/// <summary>
		/// These three are written out by hand. MorphDataTypeTraits builds its keys from the morph
		/// data type names, so it holds them too only if those names match.
		/// </summary>
		public const string SupportsLemma = "supports-lemma";
		public const string SupportsRoot = "supports-root";
		public const string SupportsWordNumbers = "supports-wn";
		/// <summary>
		/// Built once when the class is first used, one "supports-" key per morph data type, in the
		/// order GetMorphDataTypes returns them. For a type named "lemma" the key is
		/// "supports-lemma".
		/// </summary>
		public static readonly ReadOnlyCollection<string> MorphDataTypeTraits =
			EnumerableUtility.ToReadOnlyCollection(DataTypeUtility.GetMorphDataTypes().Select(dt => "supports-" + dt.Name));

		/// <summary>
		/// Identifies the resource as an index of a type of categories that can be applied
		/// to the biblical text -- though frequently, the biblical texts have already been
		/// indexed with those concepts.
		/// </summary>
		public const string VerbumTopicalIndex = "verbum-topical-index";

		/// <summary>
		/// Identifies the resource as having at least one large media that should not be cached
		/// locally due to its large size.
		/// </summary>
		public const string NoLocalMediaCache = "no-cache";

		/// <summary>
		/// The key says "greek-constructions" while the member name does not. Go by the string
		/// value when matching stored data.
		/// </summary>
		public const string GrammaticalConstructions = "feature:greek-constructions";

		/// <summary>
		/// The four cross-reference keys share the "feature:" prefix and a "-xrefs" ending.
		/// </summary>
		public const string GrammarCrossReferences = "feature:grammar-xrefs";
		public const string TheologyCrossReferences = "feature:theology-xrefs";
		public const string ConfessionalCrossReferences = "feature:creeds-councils-xrefs";
		public const string BiblicalTheologyCrossReferences = "feature:biblical-theology-xrefs";

		/// <summary>
		/// Identifies the resource as having at least one Link object containing UILanguage as a LinkFeature.
		/// </summary>
		public const string UILanguageSpecificTitle = "ui-language-specific-title";

		/// <summary><para>
		/// Identifies the resource as being from a subject-reference.  The string or value attached to the reference is the identifier.
		/// This trait occurs on an ExtendedInformation object which resides within the Metadata object on the resource.
		/// </para></summary>
		public const string SubjectReference = "subject-reference:";
	}
}
