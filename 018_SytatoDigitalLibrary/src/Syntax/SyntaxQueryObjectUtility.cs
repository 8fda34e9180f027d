/*
 * Rebuilds the "morphology" feature group of a syntax query node from textual morph references.
 * Each reference string is cut to the text after its last dot and parsed greedily with the current
 * culture's morph format info. Each parsed reference becomes an AND group holding a part-of-speech
 * feature plus one feature per constrained field, and these groups are joined under a single OR
 * group. Any previous morphology group is removed, and the new one is added only when references
 * exist. GetMorphString turns the same kind of reference list into a string of "@" tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Morph;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Syntax
{
    public static class SyntaxQueryObjectUtility
    {
        public static void UpdateNodeWithMorphReferences(SyntaxQueryObject node, MorphDataType morphology, List<string> seqStrMorphologyReferences, bool bNotEqual)
        {
            // SingleOrDefault throws if the root has more than one child named "morphology", and
            // Cast throws if any child of the root is not a SyntaxFeatureGroup.
            var featureGroup = node.RootFeatureGroup.Children.Cast<SyntaxFeatureGroup>().SingleOrDefault(s => s.Name == "morphology");
            SyntaxFeatureGroup morphologyFeatureGroup = null;

            // With an empty list no new group is built, so the old morphology group is only
            // removed further down.
            if (seqStrMorphologyReferences.Any())
            {
                morphologyFeatureGroup = new SyntaxFeatureGroup("morphology", "OR");

                var infoMorph = (MorphDataTypeFormatInfo)morphology.GetFormatInfo(Globalization.Culture.Current);

                // Only the text after the last '.' is parsed, so "a.b.Ncs" parses "Ncs";
                // references the parser returns as null are dropped by WhereNotNull.
                var morphologyReferences = seqStrMorphologyReferences.Select(r => (MorphReference)infoMorph.ParseReferenceGreedy(r.Split(".".ToCharArray()).LastOrDefault())).WhereNotNull().ToList();

                foreach (var reference in morphologyReferences)
                {
                    morphologyFeatureGroup.AddChild(GetFeatureGroupForMorphReference(reference, bNotEqual));
                }
            }

            // The raw strings are stored as given, including any that failed to parse above.
            node.MorphologyReferences = seqStrMorphologyReferences;

            // The old group is removed after the new one is built, so it is replaced rather than
            // merged.
            if (featureGroup != null)
            {
                node.RootFeatureGroup.RemoveChild(featureGroup);
            }

            if (morphologyFeatureGroup != null)
            {
                node.RootFeatureGroup.AddChild(morphologyFeatureGroup);
            }
        }

        public static string GetMorphString(IEnumerable<string> listStrMorphReferences)
        {
            var strMorphString = "";

            foreach (var strMorphReference in listStrMorphReferences)
            {
                var strMorph = strMorphReference.Split(".".ToCharArray()).Last();
                if (!string.IsNullOrEmpty(strMorph))
                {
                    strMorphString += String.Format("@{0} ", strMorph);
                }
            }

            return strMorphString;
        }

        /// <summary>
        /// The part-of-speech feature is always added, and bNotEqual switches every feature in the
        /// group to NotEquals; each allowed value is stored as a pair whose key and value are both
        /// its name.
        /// </summary>
        private static SyntaxFeatureGroup GetFeatureGroupForMorphReference(MorphReference reference, bool bNotEqual)
        {
            var morphReferenceFeatureGroup = new SyntaxFeatureGroup("", "AND");
            morphReferenceFeatureGroup.AddFeature(new SyntaxFeature("part-of-speech", bNotEqual ? SyntaxFeatureOperator.NotEquals : SyntaxFeatureOperator.Equals, "", null, false, new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(reference.PartOfSpeech.Name, reference.PartOfSpeech.Name) }));

            foreach (var fieldValue in reference.FieldValues.Where(f => !String.IsNullOrEmpty(f.Code) && f.FieldKind != null))
            {
                var explicitValues =
                    GetExplicitMorphFieldValues(fieldValue).Where(v => !string.IsNullOrEmpty(v.Code)).Select(
                        v => new KeyValuePair<string, string>(v.Name, v.Name)).ToList();

                // A field whose expansion gives no coded values adds no feature, so it places no
                // constraint on the match.
                if (explicitValues.Any())
                {
                    var morphFeature = new SyntaxFeature(fieldValue.FieldKind.Name, bNotEqual ? SyntaxFeatureOperator.NotEquals : SyntaxFeatureOperator.Equals, "", null, false, explicitValues);
                    morphReferenceFeatureGroup.AddFeature(morphFeature);
                }
            }

            return morphReferenceFeatureGroup;
        }

        /// <summary>
        /// Any and None yield the value itself, IncludeExplicit yields the listed wildcard values,
        /// and ExcludeExplicit yields every value of the field kind except the listed ones; any
        /// other kind yields nothing.
        /// </summary>
        private static IEnumerable<MorphFieldValue> GetExplicitMorphFieldValues(MorphFieldValue val)
        {
            switch (val.WildcardKind)
            {
                case MorphFieldWildcardKind.Any:
                case MorphFieldWildcardKind.None:
                    yield return val;
                    break;
                case MorphFieldWildcardKind.IncludeExplicit:
                    foreach (var value in val.GetWildcardValues())
                    {
                        yield return value;
                    }
                    break;
                case MorphFieldWildcardKind.ExcludeExplicit:
                    var setExcludes = val.GetWildcardValues().ToSet();
                    foreach (var value in val.FieldKind.Values.Where(value => !setExcludes.Contains(value)))
                    {
                        yield return value;
                    }
                    break;
            }
        }
    }
}
