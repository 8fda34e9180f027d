namespace Sytato.SearchEngine.LocalizedResources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute(), System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OurResources
    {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OurResources()
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Sytato.SearchEngine.LocalizedResources.OurResources", typeof(OurResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string LabelPatternAnd
        {
            get
            {
                return ResourceManager.GetString("LabelPatternAnd", resourceCulture);
            }
        }

        internal static string LabelPatternFalse
        {
            get
            {
                return ResourceManager.GetString("LabelPatternFalse", resourceCulture);
            }
        }

        internal static string LabelPatternNo
        {
            get
            {
                return ResourceManager.GetString("LabelPatternNo", resourceCulture);
            }
        }

        internal static string LabelPatternNot
        {
            get
            {
                return ResourceManager.GetString("LabelPatternNot", resourceCulture);
            }
        }

        internal static string LabelPatternTrue
        {
            get
            {
                return ResourceManager.GetString("LabelPatternTrue", resourceCulture);
            }
        }

        internal static string LabelPatternWhere
        {
            get
            {
                return ResourceManager.GetString("LabelPatternWhere", resourceCulture);
            }
        }

        internal static string LabelPatternYes
        {
            get
            {
                return ResourceManager.GetString("LabelPatternYes", resourceCulture);
            }
        }

        internal static string QueryExpressionLemma
        {
            get
            {
                return ResourceManager.GetString("QueryExpressionLemma", resourceCulture);
            }
        }

        internal static string QueryExpressionRoot
        {
            get
            {
                return ResourceManager.GetString("QueryExpressionRoot", resourceCulture);
            }
        }

        internal static string QueryExtensionLabel
        {
            get
            {
                return ResourceManager.GetString("QueryExtensionLabel", resourceCulture);
            }
        }

        internal static string QueryTokenAudio
        {
            get
            {
                return ResourceManager.GetString("QueryTokenAudio", resourceCulture);
            }
        }

        internal static string QueryTokenImage
        {
            get
            {
                return ResourceManager.GetString("QueryTokenImage", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorAfter
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorAfter", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorAnd
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorAnd", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorAndEqual
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorAndEqual", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorAndEquals
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorAndEquals", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorAndNot
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorAndNot", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorBefore
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorBefore", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorEqual
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorEqual", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorEquals
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorEquals", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorIntersect
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorIntersect", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorIntersects
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorIntersects", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorNear
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorNear", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorNot
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorNot", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorNotEqual
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorNotEqual", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorNotEquals
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorNotEquals", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorOr
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorOr", resourceCulture);
            }
        }

        internal static string QueryTokenOperatorWithin
        {
            get
            {
                return ResourceManager.GetString("QueryTokenOperatorWithin", resourceCulture);
            }
        }

        internal static string QueryTokenProximityUnitCharacters
        {
            get
            {
                return ResourceManager.GetString("QueryTokenProximityUnitCharacters", resourceCulture);
            }
        }

        internal static string QueryTokenProximityUnitWords
        {
            get
            {
                return ResourceManager.GetString("QueryTokenProximityUnitWords", resourceCulture);
            }
        }

        internal static string QueryTokenVideo
        {
            get
            {
                return ResourceManager.GetString("QueryTokenVideo", resourceCulture);
            }
        }

        internal static string TermMatch
        {
            get
            {
                return ResourceManager.GetString("TermMatch", resourceCulture);
            }
        }

        internal static string TermMatchAll
        {
            get
            {
                return ResourceManager.GetString("TermMatchAll", resourceCulture);
            }
        }

        internal static string TermMatchCase
        {
            get
            {
                return ResourceManager.GetString("TermMatchCase", resourceCulture);
            }
        }

        internal static string TermMatchExact
        {
            get
            {
                return ResourceManager.GetString("TermMatchExact", resourceCulture);
            }
        }

        internal static string TermMatchGreekAccents
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekAccents", resourceCulture);
            }
        }

        internal static string TermMatchGreekBreathing
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekBreathing", resourceCulture);
            }
        }

        internal static string TermMatchGreekDieresis
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekDieresis", resourceCulture);
            }
        }

        internal static string TermMatchGreekIotaSubscript
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekIotaSubscript", resourceCulture);
            }
        }

        internal static string TermMatchGreekPolytonic
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekPolytonic", resourceCulture);
            }
        }

        internal static string TermMatchGreekTechnicalMarks
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekTechnicalMarks", resourceCulture);
            }
        }

        internal static string TermMatchGreekUnaccented
        {
            get
            {
                return ResourceManager.GetString("TermMatchGreekUnaccented", resourceCulture);
            }
        }

        internal static string TermMatchHebrewAccents
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewAccents", resourceCulture);
            }
        }

        internal static string TermMatchHebrewCantillated
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewCantillated", resourceCulture);
            }
        }

        internal static string TermMatchHebrewCritical
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewCritical", resourceCulture);
            }
        }

        internal static string TermMatchHebrewDagesh
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewDagesh", resourceCulture);
            }
        }

        internal static string TermMatchHebrewHolemHaser
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewHolemHaser", resourceCulture);
            }
        }

        internal static string TermMatchHebrewMassora
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewMassora", resourceCulture);
            }
        }

        internal static string TermMatchHebrewPointed
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewPointed", resourceCulture);
            }
        }

        internal static string TermMatchHebrewRafe
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewRafe", resourceCulture);
            }
        }

        internal static string TermMatchHebrewVowels
        {
            get
            {
                return ResourceManager.GetString("TermMatchHebrewVowels", resourceCulture);
            }
        }

        internal static string TermMatchMarks
        {
            get
            {
                return ResourceManager.GetString("TermMatchMarks", resourceCulture);
            }
        }

        internal static string TermMatchNoMarks
        {
            get
            {
                return ResourceManager.GetString("TermMatchNoMarks", resourceCulture);
            }
        }

        internal static string TermMatchSyriacAbbrev
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacAbbrev", resourceCulture);
            }
        }

        internal static string TermMatchSyriacAccents
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacAccents", resourceCulture);
            }
        }

        internal static string TermMatchSyriacBarrekh
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacBarrekh", resourceCulture);
            }
        }

        internal static string TermMatchSyriacBegadkephat
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacBegadkephat", resourceCulture);
            }
        }

        internal static string TermMatchSyriacDialect
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacDialect", resourceCulture);
            }
        }

        internal static string TermMatchSyriacGrammar
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacGrammar", resourceCulture);
            }
        }

        internal static string TermMatchSyriacMusic
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacMusic", resourceCulture);
            }
        }

        internal static string TermMatchSyriacSilent
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacSilent", resourceCulture);
            }
        }

        internal static string TermMatchSyriacVowels
        {
            get
            {
                return ResourceManager.GetString("TermMatchSyriacVowels", resourceCulture);
            }
        }
    }
}
