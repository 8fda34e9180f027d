/*
 * Defines the abstract base for a named data type whose references are checked, sorted, merged,
 * converted, rendered for URIs and loaded from text or bytes. Each public member checks its
 * arguments, then hands off to a protected Core member that subclasses override, so the checks run
 * before any subclass code. Reference arguments are accepted only when every item belongs to this
 * same instance. Subclasses set the capability flags through the protected setters, and those
 * flags stay false until a setter is called. Format info for the current culture is computed once
 * and then reused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Sytato.DataTypes.Converters;
using Sytato.Utility;
using Sytato.Globalization;

namespace Sytato.DataTypes
{
    [ObjectiveCVisible]
    [TypeConverterAttribute(typeof(DataTypeConverter))]
    public abstract class DataType
    {
        /// <summary>
        /// A null culture or one whose language is Neutral is rejected, so the Core method only
        /// ever sees a specific culture.
        /// </summary>
        public DataTypeFormatInfo GetFormatInfo(Culture culture)
        {
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }
            if (culture.LanguageName == LanguageName.Neutral)
            {
                throw new ArgumentException("Culture must not be invariant.", "culture");
            }
            return GetFormatInfoCore(culture);
        }
        /// <summary>
        /// Names may hold only lower-case ASCII letters, digits, '-' and '+', up to
        /// MaximumNameLength characters. For example, "abc-1" passes, while "Abc" fails on 'A'. An
        /// empty name passes both checks.
        /// </summary>
        protected DataType(string strName)
        {
            if (strName.Length > MaximumNameLength)
            {
                throw new InvalidOperationException("Maximum data type name length exceeded: " + strName);
            }
            foreach (char ch in strName)
            {
                if ((ch < 'a' || ch > 'z') && (ch < '0' || ch > '9') && ch != '-' && ch != '+')
                {
                    throw new InvalidOperationException("Illegal character in data type name: " + ch + " in " + strName);
                }
            }

            m_strName = strName;
        }
        protected abstract DataTypeFormatInfo GetFormatInfoCore(Culture culture);

        /// <summary>
        /// The sequence is turned into a read-only collection first, so the validation loop and the
        /// Core method work on the same list of items.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> MergeReferences(IEnumerable<DataTypeReference> seqReferences)
        {
            ReadOnlyCollection<DataTypeReference> listReferences = seqReferences.ToReadOnlyCollection();
            CheckReferencesParameter(listReferences, "seqReferences");
            return MergeReferencesCore(listReferences);
        }

        public ReadOnlyCollection<DataTypeReference> SortReferences(IEnumerable<DataTypeReference> seqReferences)
        {
            ReadOnlyCollection<DataTypeReference> listReferences = seqReferences.ToReadOnlyCollection();
            CheckReferencesParameter(listReferences, "seqReferences");
            return SortReferencesCore(listReferences);
        }

        /// <summary>
        /// Copies the items into a new array and sorts it with Array.Sort's default comparer, so
        /// the order comes from how DataTypeReference compares itself. The caller's collection is
        /// left unchanged.
        /// </summary>
        protected virtual ReadOnlyCollection<DataTypeReference> SortReferencesCore(ICollection<DataTypeReference> listReferences)
        {
            DataTypeReference[] aReferences = new DataTypeReference[listReferences.Count];
            listReferences.CopyTo(aReferences, 0);
            Array.Sort(aReferences);
            return ListUtility.AsReadOnly<DataTypeReference>(aReferences);
        }

        protected abstract ReadOnlyCollection<DataTypeReference> MergeReferencesCore(IEnumerable<DataTypeReference> seqReferences);

        /// <summary>
        /// Converting to this same instance gives an empty collection rather than the inputs. An
        /// ArgumentException thrown by the Core method is also turned into an empty result instead
        /// of reaching the caller.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> ConvertReferencesTo(DataType dt, IEnumerable<DataTypeReference> seqReferences)
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }
            CheckReferencesParameter(seqReferences, "seqReferences");
            if (dt == this)
            {
                return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
            }
            try
            {
                return ConvertReferencesToCore(dt, seqReferences);
            }
            catch (ArgumentException)
            {
                return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
            }
        }

        /// <summary>
        /// Whether references of this data type can be converted to the other one.
        /// </summary>
        public bool CanConvertTo(DataType dt)
        {
            return CanConvertReferencesTo(dt);
        }

        /// <summary>
        /// Always false for this same instance. For other types the answer comes from the Core
        /// method, which says false unless a subclass overrides it.
        /// </summary>
        public bool CanConvertReferencesTo(DataType dt)
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }
            if (dt == this)
            {
                return false;
            }
            return CanConvertReferencesToCore(dt);
        }

        public abstract Nullable<int> MaxSortKeyLength { get; }
        public abstract bool SupportsCitationFields { get; }

        /// <summary>
        /// The default implementation converts nothing, matching the default false from
        /// CanConvertReferencesToCore.
        /// </summary>
        protected virtual ReadOnlyCollection<DataTypeReference> ConvertReferencesToCore(DataType dt, IEnumerable<DataTypeReference> seqReferences)
        {
            return ListUtility.CreateReadOnlyCollection<DataTypeReference>();
        }

        protected virtual bool CanConvertReferencesToCore(DataType dt)
        {
            return false;
        }

        public ReadOnlyCollection<DataType> GetConvertibleDataTypes()
        {
            return GetConvertibleDataTypesCore();
        }

        /// <summary>
        /// The default implementation lists no target types. Subclasses that override it should
        /// stay consistent with CanConvertReferencesToCore.
        /// </summary>
        protected virtual ReadOnlyCollection<DataType> GetConvertibleDataTypesCore()
        {
            return ListUtility.CreateReadOnlyCollection<DataType>();
        }

        public string UriAlias
        {
            get { return GetUriAliasCore(); }
        }

        public DataTypeReference ParseReferenceFromUri(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException("str");
            }
            return ParseReferenceFromUriCore(str);
        }

        public string RenderReferenceForUri(DataTypeReference reference)
        {
            CheckReferenceParameter(reference, "reference");
            return RenderReferenceForUriCore(reference);
        }

        public string RenderReferencesForUri(IEnumerable<DataTypeReference> seqReferences)
        {
            CheckReferencesParameter(seqReferences, "seqReferences");
            return RenderReferencesForUriCore(seqReferences);
        }

        /// <summary>
        /// The URI helpers all read format info for Culture.EnglishUS rather than the current
        /// culture, so the aliases and text they produce do not depend on the user's culture.
        /// </summary>
        protected virtual string GetUriAliasCore()
        {
            return GetFormatInfoCore(Culture.EnglishUS).PrimaryAlias;
        }

        protected virtual DataTypeReference ParseReferenceFromUriCore(string str)
        {
            return GetFormatInfoCore(Culture.EnglishUS).ParseReference(str);
        }

        /// <summary>
        /// Renders with DataTypeRenderStyle.Short and passes this instance as the data type.
        /// </summary>
        protected virtual string RenderReferenceForUriCore(DataTypeReference reference)
        {
            return GetFormatInfoCore(Culture.EnglishUS).RenderReference(reference, DataTypeRenderStyle.Short, this);
        }

        protected virtual string RenderReferencesForUriCore(IEnumerable<DataTypeReference> seqReferences)
        {
            return GetFormatInfoCore(Culture.EnglishUS).RenderReferences(seqReferences, DataTypeRenderStyle.Short, this).ToString();
        }

        public DataTypeReference LoadReference(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException("str");
            }
            return LoadReferenceCore(str);
        }

        /// <summary>
        /// The Core method must use up the whole array. For example, if it reads 8 bytes of a
        /// 10-byte array, the call throws FormatException.
        /// </summary>
        public DataTypeReference LoadReference(byte[] aby)
        {
            if (aby == null)
            {
                throw new ArgumentNullException("aby");
            }
            int nBytesRead;
            DataTypeReference result = LoadReferenceCore(aby, 0, out nBytesRead);
            if (nBytesRead != aby.Length)
            {
                throw new FormatException();
            }
            return result;
        }

        /// <summary>
        /// Reading starts at nOffset, which must point inside the array. For a 4-byte array, an
        /// offset of 4 throws ArgumentOutOfRangeException.
        /// </summary>
        public DataTypeReference LoadReference(byte[] aby, int nOffset, out int nBytesRead)
        {
            if (aby == null)
            {
                throw new ArgumentNullException("aby");
            }
            if (nOffset >= aby.Length)
            {
                throw new ArgumentOutOfRangeException("nOffset");
            }
            return LoadReferenceCore(aby, nOffset, out nBytesRead);
        }

        protected abstract ReadOnlyCollection<string> GetAliasesCore();
        protected abstract DataTypeReference LoadReferenceCore(string str);
        protected abstract DataTypeReference LoadReferenceCore(byte[] aby, int nOffset, out int nBytesRead);

        /// <summary>
        /// The protected setters are how a subclass declares its capabilities. The matching public
        /// properties simply return whatever was set last.
        /// </summary>
        protected void SetIsGeneric(bool bIsGeneric)
        {
            m_bIsGeneric = bIsGeneric;
        }

        protected void SetIsHidden(bool bIsHidden)
        {
            m_bIsHidden = bIsHidden;
        }

        protected void SetIsVersified(bool bIsVersified)
        {
            m_bIsVersified = bIsVersified;
        }

        protected void SetCanParse(bool bCanParse)
        {
            m_bCanParse = bCanParse;
        }

        protected void SetCanDetect(bool bCanDetect)
        {
            m_bCanDetect = bCanDetect;
        }

        public virtual bool SupportsWildcards
        {
            get { return false; }
        }

        public string Name
        {
            get { return m_strName; }
        }

        /// <summary>
        /// Computed on the first read from Culture.Current and cached in a field, so later reads
        /// return the same object even if Culture.Current changes afterwards.
        /// </summary>
        public DataTypeFormatInfo CurrentCultureFormatInfo
        {
            get { return m_infoCurrentCultureFormat ?? (m_infoCurrentCultureFormat = GetFormatInfoCore(Culture.Current)); }
        }

        public ReadOnlyCollection<LanguageName> SupportedLanguages
        {
            get { return GetSupportedLanguagesCore(); }
        }


        protected abstract ReadOnlyCollection<LanguageName> GetSupportedLanguagesCore();

        public ReadOnlyCollection<string> Aliases
        {
            get { return GetAliasesCore(); }
        }

        public bool IsGeneric
        {
            get { return m_bIsGeneric; }
        }

        public bool IsHidden
        {
            get { return m_bIsHidden; }
        }

        public bool IsVersified
        {
            get { return m_bIsVersified; }
        }

        public bool CanParse
        {
            get { return m_bCanParse; }
        }

        public bool CanDetect
        {
            get { return m_bCanDetect; }
        }

        /// <summary>
        /// Sealed so that the text form of every data type is always its validated name.
        /// </summary>
        public sealed override string ToString()
        {
            return m_strName;
        }

        /// <summary>
        /// A reference is rejected unless its DataType is this exact instance; reference equality
        /// is used, not name comparison.
        /// </summary>
        private void CheckReferenceParameter(DataTypeReference reference, string strParameterName)
        {
            if (object.ReferenceEquals(reference, null))
            {
                throw new ArgumentNullException();
            }
            if (reference.DataType != this)
            {
                throw new WrongDataTypeException(strParameterName);
            }
        }

        /// <summary>
        /// A null sequence throws with the given parameter name, an empty sequence passes, and each
        /// item goes through CheckReferenceParameter in order until the first one that fails.
        /// </summary>
        private void CheckReferencesParameter(IEnumerable<DataTypeReference> seqReferences, string strParameterName)
        {
            if (seqReferences == null)
            {
                throw new ArgumentNullException(strParameterName);
            }
            foreach (DataTypeReference referenceObj in seqReferences)
            {
                CheckReferenceParameter(referenceObj, strParameterName);
            }
        }

        public const int MaximumNameLength = 100;

        private readonly string m_strName;
        private bool m_bIsGeneric;
        private bool m_bIsHidden;
        private bool m_bIsVersified;
        private bool m_bCanParse;
        private bool m_bCanDetect;
        /// <summary>
        /// Stays null until CurrentCultureFormatInfo is first read.
        /// </summary>
        private DataTypeFormatInfo m_infoCurrentCultureFormat;
    }
}
