using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
    /// <summary>
    /// Snapshot model for the UI components that allow the user to rate Resources.
    /// </summary>
    public class ResourceRatingModel
    {
        readonly LibraryCatalog m_catalog;
        readonly ResourceInfo m_info;
        readonly double? m_communityRating;
        readonly long? m_communityRatingCount;
        double? m_userRating;
        /// <summary>
        /// Guards the UserRating setter; while it is set, further assignments are dropped without
        /// effect.
        /// </summary>
        Scoped<bool> m_updatingRating;

        /// <summary>
        /// The three ratings are captured once here; only UserRating can change afterwards, and the
        /// community values stay as given even after the user rates.
        /// </summary>
        public ResourceRatingModel(LibraryCatalog catalog, ResourceInfo info, double? userRating, double? communityRating, long? communityRatingCount)
        {
            m_catalog = catalog;
            m_info = info;
            m_updatingRating = new Scoped<bool>();

            m_userRating = userRating;
            m_communityRating = communityRating;
            m_communityRatingCount = communityRatingCount;
        }

        /// <summary>
        /// The rating (0 - 5) the user has given this resource, or <see langword="null"/> if the user has not rated this resource.
        /// Setting this property updates the rating on the Internet.
        /// </summary>
        public double? UserRating
        {
            get
            {
                return m_userRating;
            }

            set
            {
                // Prevent re-entrant calls, which could happen if two GUI elements are bound to UserRating.
                // One will update UserRating and then the other will bind to the new value and update accordingly.
                // Then this binding will update and assume that it still needs to set UserRating, resulting in
                // multiple updates to the web service.
                if (!m_updatingRating.Value)
                {
                    // The using block ends the scope even when SetUserRating throws, so a failed
                    // update does not leave every later set ignored.
                    using (m_updatingRating.SetValue(true))
                    {
                        // The catalog is updated before the field, so if SetUserRating throws,
                        // UserRating keeps its previous value.
                        m_catalog.SetUserRating(m_info, value);
                        m_userRating = value;
                    }
                }
            }
        }

        /// <summary>
        /// The average rating (0 - 5) the community has given the resource; same as <see cref="ResourceInfo.AverageRating"/>.
        /// </summary>
        /// <remarks>This value may be <see langword="null"/> if the web service is unavailable.</remarks>
        public double? CommunityRating
        {
            get
            {
                return m_communityRating;
            }
        }
        
        /// <summary>
        /// The number of people that have been included in the average rating.
        /// </summary>
        /// <remarks>This value may be <see langword="null"/> if the web service is unavailable.</remarks>
        public long? CommunityRatingCount
        {
            get
            {
                return m_communityRatingCount;
            }
        }
    }
}
