/*
 * Declares what a bookstore host supplies to view models. It offers a bookstore client and an HTTP
 * request factory, product previews, and lookup and language filtering of resource ids not yet
 * owned. It also offers a quick-buy call whose outcome comes back through a callback as one of
 * three purchase statuses.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Bookstore;
using Sytato.Utility;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.ViewModels
{
    public enum BookstorePurchaseResponseStatus
    {
        Success = 0,
        FailedNoCharge = 1,
        UnknownFailure = 2,
    }

    public interface IBookstoreApplicationServices
    {
        BookstoreClient BookstoreClient { get; }
        void DisplayProductPreview(int productId, string resourceId, string productTitle, Uri imageUri);
        IHttpWebRequestFactory HttpWebRequestFactory { get; }
        ReadOnlyCollection<string> GetUnownedResourceIdsForReference(DataTypeReference reference, LanguageName language, IWorkState current);
        ReadOnlyCollection<string> FilterResourcesForLanguageName(ReadOnlyCollection<string> resourceIds, LanguageName language);
        void QuickBuyProduct(Uri quickBuyUri, Action<BookstorePurchaseResponseStatus> onCompleted);
    }
}
