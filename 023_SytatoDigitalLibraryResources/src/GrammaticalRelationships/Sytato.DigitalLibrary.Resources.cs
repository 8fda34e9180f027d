/*
 * Exposes two pieces of a digital library: a driver for the GrammaticalRelationships resource type
 * and a read-only lemma-list resource. The driver supplies the base encrypted-volume driver with
 * its name, file pattern, metadata version and accepted driver versions, and builds a resource
 * core for each volume it is given. LemmaListResource is a thin facade that checks arguments and
 * then forwards each query to its LemmaListResourceCore. Every forwarded call runs inside a
 * KeepAliveScope on the resource. Lemma is an immutable record that the core returns for lemma
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
    /// <summary>
    /// Holds no state of its own; every member is a constant answer or a factory, and the base
    /// driver decides when to call them.
    /// </summary>
    public sealed class GrammaticalRelationshipsResourceDriver : Core.EncryptedVolumeResourceDriver
    {
        /// <summary>
        /// Called by the base driver once it has a volume; each call returns a new core bound to
        /// that volume.
        /// </summary>
        protected override Sytato.DigitalLibrary.Resources.Core.ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            return new GrammaticalRelationshipsResourceCore(volume);
        }

        public GrammaticalRelationshipsResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }

        /// <summary>
        /// InternalName and Names both come from DriverName, so changing that constant renames the
        /// driver everywhere at once.
        /// </summary>
        public override string InternalName
        {
            get { return DriverName; }
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<string> Names
        {
            get
            {
                // Names is a one-entry read-only collection holding the driver name.
                return Sytato.Utility.ListUtility.CreateReadOnlyCollection(DriverName);
            }
        }

        private const string DriverName = "GrammaticalRelationships";

        /// <summary>
        /// Reported through ExportedMetadataVersion; it is separate from the accepted driver
        /// versions listed in DriverVersions.
        /// </summary>
        private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";

        /// <summary>
        /// Includes the wildcard, so it reads as a file-search pattern rather than a bare
        /// extension.
        /// </summary>
        private const string c_strExtension = "*.lbsgrm";

        public override string ExportedMetadataVersion
        {
            get { return DriverMetadataVersion; }
        }

        /// <summary>
        /// An iterator, so each enumeration yields the single pattern afresh; sealed so subclasses
        /// cannot change the file pattern.
        /// </summary>
        protected override sealed IEnumerable<string> Extensions
        {
            get
            {
                yield return c_strExtension;
            }
        }

        /// <summary>
        /// The array of accepted driver version strings handed out by ValidDriverVersions; add
        /// entries here to accept more versions.
        /// </summary>
        private readonly string[] DriverVersions = new string[] {
            "2009-08-12T00:00:00Z",
        };

        protected override string[] ValidDriverVersions
        {
            get { return DriverVersions; }
        }
    }
}

namespace Sytato.DigitalLibrary.Resources.LemmaList
{
    [Sytato.Utility.ObjectiveCVisible]
    public sealed class Lemma
    {
        internal Lemma(string lemmaText, Sytato.DataTypes.Specific.LemmaReference lemmaReference, ReadOnlyCollection<string> glosses, ReadOnlyCollection<Sytato.DataTypes.Specific.RootReference> roots)
        {
            // All four arguments are required; empty glosses or roots collections are accepted,
            // but null is not.
            if(lemmaText == null)
                throw new ArgumentNullException("lemmaText");
            if(lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");
            if(glosses == null)
                throw new ArgumentNullException("glosses");
            if(roots == null)
                throw new ArgumentNullException("roots");

            // The collections are stored as given, so Glosses and Roots return the caller's
            // read-only instances.
            m_lemmaText = lemmaText;
            m_lemmaReference = lemmaReference;
            m_glosses = glosses;
            m_roots = roots;
        }

        public string LemmaText
        {
            get { return m_lemmaText; }
        }

        public Sytato.DataTypes.Specific.LemmaReference Reference
        {
            get { return m_lemmaReference; }
        }

        public ReadOnlyCollection<string> Glosses
        {
            get { return m_glosses; }
        }

        public ReadOnlyCollection<Sytato.DataTypes.Specific.RootReference> Roots
        {
            get { return m_roots; }
        }

        private readonly string m_lemmaText;
        private readonly Sytato.DataTypes.Specific.LemmaReference m_lemmaReference;
        private readonly ReadOnlyCollection<string> m_glosses;
        private readonly ReadOnlyCollection<Sytato.DataTypes.Specific.RootReference> m_roots;
    }

    /// <summary>
    /// Every public query follows one pattern: throw ArgumentNullException for a null key, then
    /// forward to the core inside a KeepAliveScope.
    /// </summary>
    public sealed class LemmaListResource : Sytato.DigitalLibrary.Resources.Core.StandardResource
    {
        /// <summary>
        /// One core per resource; the field is readonly, so a resource never switches cores.
        /// </summary>
        internal LemmaListResource(LemmaListResourceCore core)
        {
            m_core = core;
        }

        public string Analysis
        {
            get
            {
                using(new Sytato.Utility.KeepAliveScope(this))
                    return Core.Analysis;
            }
        }

        /// <summary>
        /// GetGlosses is overloaded on key type: a lemma reference goes to GetLemmaGlosses, a root
        /// reference to GetRootGlosses.
        /// </summary>
        public ReadOnlyCollection<string> GetGlosses(Sytato.DataTypes.Specific.LemmaReference lemmaReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetLemmaGlosses(lemmaReference, state);
        }

        public ReadOnlyCollection<string> GetGlosses(Sytato.DataTypes.Specific.RootReference rootReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(rootReference == null)
                throw new ArgumentNullException("rootReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetRootGlosses(rootReference, state);
        }

        /// <summary>
        /// Returns root references, whereas GetRoots with a lemma reference returns full Root
        /// objects.
        /// </summary>
        public ReadOnlyCollection<Sytato.DataTypes.Specific.RootReference> GetLemmaRoots(Sytato.DataTypes.Specific.LemmaReference lemmaReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetLemmaRoots(lemmaReference, state);
        }

        public ReadOnlyCollection<Sytato.DataTypes.Specific.LemmaReference> GetRootLemmas(Sytato.DataTypes.Specific.RootReference rootReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(rootReference == null)
                throw new ArgumentNullException("rootReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetRootLemmas(rootReference, state);
        }

        public Lemma GetLemmaData(Sytato.DataTypes.Specific.LemmaReference lemmaReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetLemmaData(lemmaReference, state);
        }

        public Root GetRootData(Sytato.DataTypes.Specific.RootReference rootReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(rootReference == null)
                throw new ArgumentNullException("rootReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetRootData(rootReference, state);
        }

        /// <summary>
        /// Only the prefixes sequence itself is null-checked; its entries, including an empty
        /// sequence, go to the core unchecked.
        /// </summary>
        public ReadOnlyCollection<Lemma> GetLemmas(IEnumerable<string> prefixes, Sytato.Utility.Threading.IWorkState state)
        {
            if(prefixes == null)
                throw new ArgumentNullException("prefixes");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetLemmas(prefixes, state);
        }

        public ReadOnlyCollection<Root> GetRoots(IEnumerable<string> prefixes, Sytato.Utility.Threading.IWorkState state)
        {
            if(prefixes == null)
                throw new ArgumentNullException("prefixes");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetRoots(prefixes, state);
        }

        public ReadOnlyCollection<Root> GetRoots(Sytato.DataTypes.Specific.LemmaReference lemmaReference, Sytato.Utility.Threading.IWorkState state)
        {
            if(lemmaReference == null)
                throw new ArgumentNullException("lemmaReference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetRoots(lemmaReference, state);
        }

        /// <summary>
        /// Unlike the other lookups, this pair takes no IWorkState, so callers cannot pass
        /// work-state to these conversions.
        /// </summary>
        public Sytato.DataTypes.Specific.WordNumberReference GetWordNumberForLemma(Sytato.DataTypes.Specific.LemmaReference reference)
        {
            if(reference == null)
                throw new ArgumentNullException("reference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetWordNumberForLemma(reference);
        }

        /// <summary>
        /// The inverse of GetWordNumberForLemma, mapping a word-number reference back to a lemma
        /// reference.
        /// </summary>
        public Sytato.DataTypes.Specific.LemmaReference GetLemmaForWordNumber(Sytato.DataTypes.Specific.WordNumberReference reference)
        {
            if(reference == null)
                throw new ArgumentNullException("reference");

            using(new Sytato.Utility.KeepAliveScope(this))
                return Core.GetLemmaForWordNumber(reference);
        }

        /// <summary>
        /// Reads m_core directly; the private Core property returns the same field.
        /// </summary>
        public override string ResourceId
        {
            get
            {
                using(new Sytato.Utility.KeepAliveScope(this))
                    return m_core.ResourceId;
            }
        }

        public override string Version
        {
            get
            {
                using(new Sytato.Utility.KeepAliveScope(this))
                    return m_core.ResourceVersion;
            }
        }

        /// <summary>
        /// A wrapped stream is used here instead of a scope because the stream is returned and used
        /// after this method ends; Wrap ties it to this resource.
        /// </summary>
        protected override System.IO.Stream OpenBaggageCore(string strPath)
        {
            return Sytato.Utility.KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new Sytato.Utility.KeepAliveScope(this))
                return m_core.GetResourceMetadata();
        }

        protected override byte[] GetCoverImage()
        {
            // Passes the core's two methods as delegates, so Ldls3XmlMetadataResource fetches the
            // document XML and baggage itself, all within this scope.
            using(new Sytato.Utility.KeepAliveScope(this))
                return Sytato.DigitalLibrary.Resources.Core.Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
        }

        /// <summary>
        /// Alias for m_core used by the query methods.
        /// </summary>
        private LemmaListResourceCore Core
        {
            get { return m_core; }
        }

        private readonly LemmaListResourceCore m_core;
    }
}
