/*
 * Wraps a ResourceInfo value read from a LibraryCatalog in an object whose read-only properties
 * can be bound to and that announces changes to them. Each of the three factories asks the catalog
 * for the fields listed in s_fields and passes the result to the private constructor. The
 * constructor subscribes the new instance to the catalog's RecordsModified event. When a
 * notification names this instance's record, it fetches the record again on the dispatcher, swaps
 * in the new value and raises PropertyChanged for the listed property names. Each getter calls
 * VerifyAccess before it reads the shared m_info value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
    /// <summary>
    /// Bindable version of ResourceInfo.
    /// ResourceInfo is not bindable because it is a value type.
    /// </summary>
    [ObjectiveCVisible]
    public class BindableResourceInfo : NotifyPropertyChangedDispatcherBase
    {
        /// <summary>
        /// Factory method to create BindableResourceInfos from resource ids.
        /// </summary>
        /// <param name="catalog">Library catalog.</param>
        /// <param name="collstrResourceIds">Resource Ids.</param>
        public static ReadOnlyCollection<BindableResourceInfo> FromResourceIds(LibraryCatalog catalog, IEnumerable<string> collstrResourceIds)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            if (collstrResourceIds == null)
            {
                throw new ArgumentNullException("collstrResourceIds");
            }

            // Both arguments are checked before the catalog is queried. ToList builds every
            // wrapper right away, and so subscribes each one to the catalog, instead of building
            // wrappers again on each pass over the result. The order of the list is the order in
            // which GetResourceInfos returns the infos.
            return catalog.GetResourceInfos(collstrResourceIds, s_fields)
                .Select(info => new BindableResourceInfo(catalog, info))
                .ToList().AsReadOnly();
        }

        /// <summary>
        /// Factory method to create a BindableResourceInfo from a resource id.
        /// </summary>
        /// <param name="catalog">Library catalog.</param>
        /// <param name="strResourceId">Resource Id.</param>
        /// <returns>Bindable resource info or null if the resourceid does not exist.</returns>
        public static BindableResourceInfo FromResourceId(LibraryCatalog catalog, string strResourceId)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            // Only catalog is checked here, so strResourceId goes to the catalog unchecked. When
            // the catalog finds no record it returns a null ResourceInfo? and this method returns
            // null instead of a wrapper.
            ResourceInfo? info = catalog.GetResourceInfo(strResourceId, s_fields);
            return info == null ? null : new BindableResourceInfo(catalog, info.Value);
        }

        /// <summary>
        /// Factory method to create a BindableResourceInfo from a ResourceInfo.
        /// </summary>
        /// <param name="catalog">Library catalog.</param>
        /// <param name="info">ResourceInfo.</param>
        public static BindableResourceInfo FromInfo(LibraryCatalog catalog, ResourceInfo info)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            // The given info is not wrapped as it is. It is read again from the catalog with
            // s_fields, so the wrapper holds the same field set as one built by the other two
            // factories.
            return new BindableResourceInfo(catalog, catalog.GetResourceInfo(info, s_fields));
        }

        /// <summary>
        /// <see cref="ResourceInfo.RecordId"/>.
        /// </summary>
        public long RecordId
        {
            get
            {
                // Every getter in this class calls VerifyAccess before it reads m_info, because
                // LibraryCatalog_Modified replaces that value through the Dispatcher.
                VerifyAccess();
                return m_info.RecordId;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.ResourceId"/>.
        /// </summary>
        public string ResourceId
        {
            get
            {
                VerifyAccess();
                return m_info.ResourceId;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.Type"/>.
        /// </summary>
        public string Type
        {
            get
            {
                VerifyAccess();
                return m_info.Type;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.Title"/>.
        /// </summary>
        public string Title
        {
            get
            {
                VerifyAccess();
                return m_info.Title;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.TitleSortKey"/>.
        /// </summary>
        public byte[] TitleSortKey
        {
            get
            {
                VerifyAccess();
                return m_info.TitleSortKey;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.AbbreviatedTitle"/>.
        /// </summary>
        public string AbbreviatedTitle
        {
            get
            {
                VerifyAccess();
                return m_info.AbbreviatedTitle;
            }
        }


        /// <summary>
        /// <see cref="ResourceInfo.AbbreviatedTitle"/>, simulated from the title if empty.
        /// </summary>
        public string ForcedAbbreviatedTitle
        {
            get
            {
                VerifyAccess();
                // A null or empty abbreviated title falls back to a value simulated from Title.
                // Any other value is returned unchanged, so this property matches AbbreviatedTitle
                // whenever that one is set.
                if (string.IsNullOrEmpty(m_info.AbbreviatedTitle))
                {
                    return ResourceUtility.SimulateAbbreviatedTitleIfNecessary(m_info.Title);
                }

                return m_info.AbbreviatedTitle;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.Authors"/>.
        /// </summary>
        public ReadOnlyCollection<string> Authors
        {
            get
            {
                VerifyAccess();
                return m_info.Authors;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.CommunityRating"/>.
        /// </summary>
        public double? CommunityRating
        {
            get
            {
                VerifyAccess();
                return m_info.CommunityRating;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.CommunityRatingCount"/>.
        /// </summary>
        public long? CommunityRatingCount
        {
            get
            {
                VerifyAccess();
                return m_info.CommunityRatingCount;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.UserRating"/>.
        /// </summary>
        public double? UserRating
        {
            get
            {
                VerifyAccess();
                return m_info.UserRating;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.Image"/>.
        /// </summary>
        public byte[] Image
        {
            get
            {
                VerifyAccess();
                // When the resource has no image, DigitalLibraryImages.DefaultCover is returned
                // instead of null.
                return m_info.Image ?? DigitalLibraryImages.DefaultCover;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.Description"/>.
        /// </summary>
        public IEnumerable<RichTextElement> Description
        {
            get
            {
                VerifyAccess();
                return m_info.Description;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.UserTags"/>.
        /// </summary>
        public ReadOnlyCollection<string> UserTags
        {
            get
            {
                VerifyAccess();
                return m_info.UserTags;
            }
        }

        /// <summary>
        /// <see cref="ResourceInfo.Version"/>.
        /// </summary>
        public string Version
        {
            get
            {
                VerifyAccess();
                return m_info.Version;
            }
        }

        private BindableResourceInfo(LibraryCatalog catalog, ResourceInfo info)
        {
            m_catalog = catalog;
            m_info = info;
            // The record id is copied once, at construction. It stays the key for matching catalog
            // notifications even after m_info is replaced by a new fetch.
            m_nRecordId = info.RecordId;

            // The handler lambda gets the subscriber as m instead of capturing this, so the
            // handler passed to WeakSubscribe holds no direct reference to the wrapper.
            s_eventLibraryCatalogModified.WeakSubscribe(m_catalog, this, (m, s, e) => m.LibraryCatalog_Modified(s, e));
        }

        private void LibraryCatalog_Modified(object sender, LibraryCatalogRecordsModifiedEventArgs args)
        {
            // A notification is acted on only when its RecordIds contain this instance's record.
            // For example, if RecordIds is {5, 9} and m_nRecordId is 7, the notification is
            // ignored.
            if (args.RecordIds.Contains(m_nRecordId))
            {
                // The new fetch and the change notifications are queued with BeginInvoke, so
                // m_info is replaced on the Dispatcher whose access the getters verify. The
                // handler itself returns without waiting for them.
                Dispatcher.BeginInvoke(() =>
                {
                    // This overload takes the current info instead of a resource id and a field
                    // set.
                    m_info = m_catalog.GetResourceInfo(m_info);
                    // A single call raises PropertyChanged for every name listed here, using the
                    // cached name strings declared below.
                    RaisePropertyChanged(ResourceIdProperty, TypeProperty, TitleProperty, TitleSortKeyProperty, AbbreviatedTitleProperty, AuthorsProperty, CommunityRatingProperty, UserRatingProperty, ImageProperty, DescriptionProperty, UserTagsProperty, VersionProperty);
                });
            }
        }

        #region Properties
        /// <summary>
        /// Each name comes from a property-access expression instead of a string literal, so
        /// renaming a property also changes the name that is raised for it.
        /// </summary>
        public static readonly string ResourceIdProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, string>(m => m.ResourceId);
        public static readonly string TypeProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, string>(m => m.Type);
        public static readonly string TitleProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, string>(m => m.Title);
        public static readonly string TitleSortKeyProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, byte[]>(m => m.TitleSortKey);
        public static readonly string AbbreviatedTitleProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, string>(m => m.AbbreviatedTitle);
        public static readonly string AuthorsProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, ReadOnlyCollection<string>>(m => m.Authors);
        public static readonly string CommunityRatingProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, double?>(m => m.CommunityRating);
        public static readonly string UserRatingProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, double?>(m => m.UserRating);
        public static readonly string ImageProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, byte[]>(m => m.Image);
        public static readonly string DescriptionProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, IEnumerable<RichTextElement>>(m => m.Description);
        public static readonly string UserTagsProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, ReadOnlyCollection<string>>(m => m.UserTags);
        public static readonly string VersionProperty = ExpressionUtility.GetPropertyName<BindableResourceInfo, string>(m => m.Version);
        #endregion

        /// <summary>
        /// One add/remove pair for LibraryCatalog.RecordsModified, shared by all instances. The
        /// constructor passes it to WeakSubscribe so the subscription can attach to and detach from
        /// the event.
        /// </summary>
        private static readonly EventInfo<LibraryCatalog, EventHandler<LibraryCatalogRecordsModifiedEventArgs>> s_eventLibraryCatalogModified =
            new EventInfo<LibraryCatalog, EventHandler<LibraryCatalogRecordsModifiedEventArgs>>(
                (lc, e) => lc.RecordsModified += e,
                (lc, e) => lc.RecordsModified -= e);

        /// <summary>
        /// The field set that all three factories request from the catalog. Each property getter
        /// reads one of these fields from m_info.
        /// </summary>
        private static readonly ResourceFieldSet s_fields = new ResourceFieldSet(new[]
        {
            ResourceField.RecordId,
            ResourceField.ResourceId,
            ResourceField.Type,
            ResourceField.Title,
            ResourceField.TitleSortKey,
            ResourceField.AbbreviatedTitle,
            ResourceField.CommunityRating,
            ResourceField.CommunityRatingCount,
            ResourceField.UserRating,
            ResourceField.Authors,
            ResourceField.Image,
            ResourceField.Description,
            ResourceField.UserTags,
            ResourceField.Version
        });

        /// <summary>
        /// The catalog is kept so the modified handler can fetch the record again. The same catalog
        /// is the event source the constructor subscribed to.
        /// </summary>
        private readonly LibraryCatalog m_catalog;
        private readonly long m_nRecordId;

        /// <summary>
        /// This is the only field that is not readonly, because LibraryCatalog_Modified replaces it
        /// with each new fetch.
        /// </summary>
        private ResourceInfo m_info;
    }
}
