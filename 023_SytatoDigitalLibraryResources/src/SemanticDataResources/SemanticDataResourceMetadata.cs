using System;
using System.Collections.Generic;

using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
    /// <summary>
    ///   Holds meta-data for quick access to lists of supported semantic data
    ///   types, languages, fallback language, etc.
    /// </summary>
    /// <remarks>
    ///   This class provides a convenient way to aggregate all of the
    /// semantic data resources' meta-data information and surface it in a
    /// single place via a classic OO type pattern.
    /// </remarks>
    public sealed class SemanticDataResourceMetadata
    {
        /// <summary>
        /// The four values are independent: reading one property never triggers loading of the
        /// others.
        /// </summary>
        readonly LazyObject< System.Collections.ObjectModel.ReadOnlyCollection<DataType> >  m_listSupportedDataTypes;
        readonly LazyObject< HashSet< string > >                                            m_setSupportedLanguages;
        readonly LazyObject< HashSet< string > >                                            m_setSupportedUserLanguages;
        readonly LazyObject< string >                                                       m_strFallbackLanguage;

        #region Construction

        /// <summary>
        ///   Constructs a new SemanticDataResourceMetadata.
        /// </summary>
        /// <param name="fnCreateConnector">
        ///   Factory funtion for creating an IConnector instance when
        ///   necessary.
        /// </param>
        public SemanticDataResourceMetadata( Func<IConnector> fnCreateConnector )
        {
            // Each factory delegate only captures fnCreateConnector, so constructing this object
            // calls neither the factory nor any connector. Each value is produced by its own call
            // into SemanticDataResourcesUtility, and each call gets the factory and may create its
            // own connector.
            m_listSupportedDataTypes    = new LazyObject<System.Collections.ObjectModel.ReadOnlyCollection<DataType>>( () => SemanticDataResourcesUtility.GetSupportedDataTypes( fnCreateConnector ) );
            m_setSupportedLanguages     = new LazyObject< HashSet< string > >( () => SemanticDataResourcesUtility.GetSupportedLanguages( fnCreateConnector ) );
            m_setSupportedUserLanguages = new LazyObject< HashSet< string > >( () => SemanticDataResourcesUtility.GetSupportedUserLanguages( fnCreateConnector ) );
            m_strFallbackLanguage       = new LazyObject< string >( () => SemanticDataResourcesUtility.GetFallbackLanguage( fnCreateConnector ) );
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Contains the list of data types which individual semantic data
        ///   resources in this set of resources (and therefore this
        ///   SemanticDataResources instance) have supporting info for.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<DataType> SupportedDataTypes
        {
            get
            {
                // The first read of any property runs its utility call, so connector or data
                // errors can surface here rather than in the constructor.
                return m_listSupportedDataTypes.Value;
            }
        }

        /// <summary>
        ///   Contains the list of UI languages that the individual semantic 
        ///   data resources contained within this SemanticDataResources
        ///   instance are translated for.
        /// </summary>
        public HashSet< string > SupportedLanguages
        {
            get
            {
                // This returns the mutable HashSet built by the utility call, not a copy made
                // here. Changing it may affect other readers if LazyObject hands back the same
                // instance each time.
                return m_setSupportedLanguages.Value;
            }
        }

        /// <summary>
        ///   Contains the list of user languages that the individual semantic 
        ///   data resources contained within this SemanticDataResources
        ///   instance are provided for.
        /// </summary>
        public HashSet<string> SupportedUserLanguages
        {
            get
            {
                return m_setSupportedUserLanguages.Value;
            }
        }

        /// <summary>
        /// Contains the fallback language to use by default for the semantic 
        /// data resources contained within this SemanticDataResources 
        /// instance.
        /// </summary>
        public string FallbackLanguage
        {
            get
            {
                // Any null or empty value produced by GetFallbackLanguage is passed through
                // unchanged.
                return m_strFallbackLanguage.Value;
            }
        }

        #endregion
    }
}
