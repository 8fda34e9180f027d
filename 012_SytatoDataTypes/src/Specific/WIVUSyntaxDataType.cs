/*
 * Converts the numeric hierarchy points of a syntax annotation to dot-separated code strings and
 * back, and names the render case for each point. The first value picks an object type from
 * s_astrObjectTypes. That type decides which code tables, if any, read the second and third
 * values. Values are 1-based positions in those tables, so the order of the table entries is part
 * of the stored encoding. Both directions throw FormatException when a value or code has no place
 * in the scheme.
 */
using Sytato.DataTypes;

namespace Sytato.DataTypes.Specific
{
    #region WIVUSyntaxDataType

    public sealed class WIVUSyntaxDataType : NumericHierarchyDataTypeBase
    {
        #region Constructors

        /// <summary>
        /// Value n stands for entry n-1. For example, 3 is "cl", 4 is "cla", 5 is "phr", 6 is "pha"
        /// and 7 is "sub".
        /// </summary>
        static readonly string[] s_astrObjectTypes = new string[] { "s", "sa", "cl", "cla", "phr", "pha", "sub" };
        static readonly string[] s_astrClauseType = new string[] { "none", "NullQtl", "NullYqt", "AjCl", "CPen", "Ellp", "Impv", "InfA", "InfC", "MSyn", "NmCl", "PtcA", "PtcP", "Unkn", "Voct", "Way0", "WayX", "Wey0", "WeyX", "WQtl", "WXQt", "WxQt", "WXYq", "WxYq", "XQtl", "xQtl", "XxQt", "XxYq", "XYqt", "xYqt", "Defc" };
        static readonly string[] s_astrClauseConstituentRelation = new string[] { "none", "Adju", "Attr", "Cmpl", "Coor", "CoVo", "Objc", "Pred", "Resu", "RgRc", "Subj" };
        static readonly string[] s_astrPhraseType = new string[] { "VP", "NP", "PrNP", "AdvP", "PP", "CP", "PPrP", "DPrP", "IPrP", "InjP", "NegP", "InrP", "AdjP" };
        static readonly string[] s_astrPhraseFunction = new string[] { "none", "Adju", "Cmpl", "Conj", "ExsS", "Exst", "Frnt", "Intj", "IntS", "IrpC", "IrpO", "IrpP", "IrpS", "Loca", "Modi", "ModS", "Nega", "NegS", "Objc", "PreC", "Pred", "PreO", "PreS", "PtcO", "PtSp", "Ques", "Rela", "Subj", "Supp", "Time", "Unkn", "Voct" };
        static readonly string[] s_astrPhraseAtomRelation = new string[] { "Appo", "Para", "Link", "Spec", "none" };
        static readonly string[] s_astrSubphraseType = new string[] { "ADJ", "adj", "ATR", "atr", "DEM", "dem", "MOD", "mod", "PAR", "par", "REG", "reg", "REC", "rec" };

        public static DataType Create(DataTypeManager dtm, string strName)
        {
            var type = new WIVUSyntaxDataType(strName);

            type.Initialize();

            return type;
        }

        private WIVUSyntaxDataType(string strName)
            : base(strName)
        {
        }

        #endregion

        #region NumericHierarchyDataType

        /// <summary>
        /// Adds an element-kind name to the base case, only when the point has at least two values.
        /// First values other than 3 to 7 add nothing.
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
            var sb = new System.Text.StringBuilder(base.DeterminePointRenderCase(point));

            if (point.Values.Count > 1)
            {
                int nElementType = point.Values[0];

                switch (nElementType)
                {
                    case 3:
                        sb.Append("Clause");
                        break;
                    case 4:
                        sb.Append("ClauseAtom");
                        break;
                    case 5:
                        sb.Append("Phrase");
                        break;
                    case 6:
                        sb.Append("PhraseAtom");
                        break;
                    case 7:
                        sb.Append("Subphrase");
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each value is looked up in the table for its position, and only recognized values are
        /// counted. A value past the end of its table, or one in a position with no table, leaves
        /// the count short of the value total and causes a throw. For example, [5,2,3] gives
        /// "phr.NP.Cmpl".
        /// </summary>
        protected override string PointToStringData(NumericHierarchyReferencePoint point)
        {
            var values = point.Values;
            var nValues = values.Count;

            int nRecognizedFields = 0;
            var sb = new System.Text.StringBuilder();

            System.Action<string[], int> appendFieldCode = (astrCodes, index) =>
            {
                int nIndex = values[index] - 1;

                if (astrCodes.Length > nIndex)
                {
                    // Only the first code has no dot in front of it.
                    if (index != 0) { sb.Append('.'); }
                    sb.Append(astrCodes[nIndex]);

                    nRecognizedFields++;
                }
            };

            if (nValues > 0)
            {
                int nObjectType = values[0];

                appendFieldCode(s_astrObjectTypes, 0);

                if (nValues > 1)
                {
                    // Clauses (3) may have a clause type and a constituent relation. Clause atoms
                    // (4) take only a clause type.
                    if (nObjectType == 3 || nObjectType == 4)
                    {
                        appendFieldCode(s_astrClauseType, 1);

                        if (nValues > 2 && nObjectType == 3) { appendFieldCode(s_astrClauseConstituentRelation, 2); }
                    }
                    else if (nObjectType == 5 || nObjectType == 6)
                    {
                        appendFieldCode(s_astrPhraseType, 1);

                        // A phrase (5) uses the function table for its third value, and a phrase
                        // atom (6) uses the atom-relation table.
                        if (nValues > 2) { appendFieldCode(nObjectType == 5 ? s_astrPhraseFunction : s_astrPhraseAtomRelation, 2); }
                    }
                    else if (nObjectType == 7)
                    {
                        appendFieldCode(s_astrSubphraseType, 1);
                    }
                }
            }

            if (nRecognizedFields != nValues)
            {
                throw new System.FormatException(Messages.InvalidLoadReferenceFormat);
            }

            return sb.ToString();
        }

        /// <summary>
        /// The reverse of PointToStringData. Each dot-separated field must exactly match a code in
        /// its position's table, with case counting, and it is stored as that code's index plus
        /// one. At most three fields fit. A fourth field, an unknown code, or an empty string
        /// leaves the recognized count below the field count and causes a FormatException.
        /// </summary>
        protected override int[] PointValuesFromStringData(Utility.StringSegment segData)
        {
            var listValues = new int[3];
            var listFields = segData.ToString().Split('.');
            var nFields = listFields.Length;

            int nRecognizedFields = 0;

            System.Action<string[], int> readFieldCode = (astrCodes, index) =>
            {
                string strItem = listFields[index];

                if (System.Linq.Enumerable.Contains<string>(astrCodes, strItem))
                {
                    listValues[index] = Sytato.Utility.ListUtility.FindIndex(astrCodes, strOther => strOther == strItem) + 1;

                    nRecognizedFields++;
                }
            };

            if (nFields > 0)
            {
                readFieldCode(s_astrObjectTypes, 0);

                // If the first field was not recognized, this stays 0, no branch runs, and any
                // further fields go unmatched.
                var nObjectType = listValues[0];

                if (nFields > 1)
                {
                    if (nObjectType == 3 || nObjectType == 4)
                    {
                        readFieldCode(s_astrClauseType, 1);

                        if (nFields > 2 && nObjectType == 3) { readFieldCode(s_astrClauseConstituentRelation, 2); }
                    }
                    else if (nObjectType == 5 || nObjectType == 6)
                    {
                        readFieldCode(s_astrPhraseType, 1);

                        if (nFields > 2) { readFieldCode(nObjectType == 5 ? s_astrPhraseFunction : s_astrPhraseAtomRelation, 2); }
                    }
                    else if (nObjectType == 7)
                    {
                        readFieldCode(s_astrSubphraseType, 1);
                    }
                }
            }

            if (nRecognizedFields != nFields)
            {
                throw new System.FormatException(Messages.InvalidLoadReferenceFormat);
            }

            // Unused slots stay 0 and are trimmed from the end, so "cl.none" yields [3,1] rather
            // than [3,1,0].
            return System.Linq.Enumerable.ToArray(Sytato.Utility.EnumerableUtility.TrimEndWhere(listValues, nValue => nValue == 0));
        }

        #endregion
    }

    #endregion
}
