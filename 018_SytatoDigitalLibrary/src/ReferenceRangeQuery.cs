using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// A query for finding all the <see cref="ResourceReferenceRange"/>s for a resource that match the specified criteria.
    /// </summary>
    public sealed class ReferenceRangeQuery
    {
        /// <summary>
        /// Initializes a new <see cref="ReferenceRangeQuery"/>.
        /// </summary>
        public ReferenceRangeQuery()
        {

        }
        /// <summary>
        /// Gets or sets the Title of the <see cref="ResourceReferenceRange"/> the search is for.
        /// If <see cref="References"/> or <see cref="Name"/> is set then this property is not useful to set. This can be null.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a list of references to find. This could be a list of <see cref="BibleReference"/>s.
        /// If <see cref="Title"/> or <see cref="Name"/> is set this is not useful to set. This can be null.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> References { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ResourceReferenceRangeName"/> for which this search is for.
        /// If <see cref="Title"/> or <see cref="References"/> is set this is not useful to set. This can be null.
        /// </summary>
        public NamedBibleReferenceRange? Name { get; set; }

        /// <summary>
        /// Determines whether the query has at least on specified parameter as valid.
        /// </summary>
        /// <param name="strMessage">The explanation of why the query is invalid.  Is <c>null</c> if this method returns <c>true</c>.</param>
        /// <returns><c>true</c> if the query is valid (has the specified <see cref="Title"/> or <see cref="References"/>+<see cref="DataTypeReference.DataType"/> or <see cref="Name"/>), <c>false</c> otherwise.</returns>
        public bool ValidateQuery(out string strMessage)
        {
            // Any one criterion suffices; Title is checked first, and an empty Title counts as
            // unset.
            if (StringUtility.IsNullOrEmpty(Title))
            {
                // An empty but non-null References collection still counts as specified.
                if (References == null)
                {
                    if (!Name.HasValue)
                    {
                        strMessage = "Either the Title, References, or Name to find must be specified.";
                        return false;
                    }
                }
            }
            strMessage = null;
            return true;
        }
    }
}
