/*
 * A media reference that points to a map by a non-empty id string. It round-trips through a
 * parameters dictionary under the key MapId and through a Lorvinix URI encoded parameter. Two
 * references are equal when their map ids match.
 */
namespace Sytato.DigitalLibrary.Resources.Places {
    using System;
    using Utility;

    public sealed class BiblicalPlacesMapReference : MediaReference {
        public BiblicalPlacesMapReference(string strMapId) {
            if (strMapId == null)
                throw new ArgumentNullException("strMapId");

            // Together with the null check, this means every instance has a non-empty MapId.
            if (strMapId == "")
                throw new ArgumentException("strMapId");

            m_strMapId = strMapId;
        }

        public string MapId {
            get { return m_strMapId; }
        }

        public override string Name {
            get { return ReferenceName; }
        }

        protected override void SaveCore(ParametersDictionaryBuilder builder) {
            builder.Add("MapId", m_strMapId);
        }

        public static BiblicalPlacesMapReference Load(ParametersDictionary paramsSaved) {
            if (paramsSaved == null)
                throw new ArgumentNullException("paramsSaved");

            // A missing key yields whatever GetValueOrDefault returns; if that is null or empty,
            // the constructor throws instead of producing a reference.
            string strMapId = paramsSaved.GetValueOrDefault("MapId");
            return new BiblicalPlacesMapReference(strMapId);
        }

        public static MediaReference TryLoadFromLorvinixUriEncodedParameter(string str) {
            // If the decoded id is null or empty, the constructor throws rather than this method
            // returning null.
            return new BiblicalPlacesMapReference(LorvinixUri.Decode(str));
        }

        public override string SaveToLorvinixUriEncodedParameter(LibraryCatalog libraryCatalog) {
            return LorvinixUri.Encode(m_strMapId);
        }

        public override bool Equals(MediaReference other) {
            var asBPMR = other as BiblicalPlacesMapReference;
            return asBPMR != null && asBPMR.MapId == m_strMapId;
        }

        /// <summary>
        /// Combines a fixed resource id string with the map id, so two references with equal map
        /// ids hash alike, matching Equals.
        /// </summary>
        public override int GetHashCode() {
            return HashCodeUtility.CombineHashCodes(
                c_strBiblicalPlacesMapResourceId.GetHashCode(),
                m_strMapId.GetHashCode());
        }

        public static readonly string ReferenceName = "Map";
        private const string c_strBiblicalPlacesMapResourceId = "biblicalplacesmaps";
        private readonly string m_strMapId;
    }
}
