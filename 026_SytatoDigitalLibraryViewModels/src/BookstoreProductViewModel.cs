using System;
using System.IO;
using System.Linq.Expressions;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sytato.DigitalLibrary.Bookstore;
using Sytato.DigitalLibrary.Uris;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Represents the data necessary to display a <see cref="BookstoreProduct"/>. Used for Resource Center and Library Bookstore pages.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class BookstoreProductViewModel : NotifyPropertyChangedBase
	{
		/// <summary>
		/// Length of the window between QuickBuy and the actual purchase request, during which
		/// CancelQuickBuy can still stop it.
		/// </summary>
		const int c_quickBuyCancelSeconds = 10;

		/// <summary>
		/// Property names are computed once from expressions so that renaming a property keeps
		/// change notifications in step.
		/// </summary>
		public static readonly string IsPurchasingProperty = ExpressionUtility.GetPropertyName((BookstoreProductViewModel x) => x.IsPurchasing);
		public static readonly string DisablePurchasingProperty = ExpressionUtility.GetPropertyName((BookstoreProductViewModel x) => x.DisablePurchasing);
		public static readonly string CanCancelQuickBuyProperty = ExpressionUtility.GetPropertyName((BookstoreProductViewModel x) => x.CanCancelQuickBuy);
		public static readonly string QuickBuyStatusMessageProperty = ExpressionUtility.GetPropertyName((BookstoreProductViewModel x) => x.QuickBuyStatusMessage);
		public static readonly string QuickBuyFailureProperty = ExpressionUtility.GetPropertyName((BookstoreProductViewModel x) => x.QuickBuyFailure);

		static readonly Logger Log = LogManager.GetLogger("BookstoreProductViewModel");
		/// <summary>
		/// Shared fallback cover, decoded once and reused whenever a product image cannot be loaded
		/// or encoded.
		/// </summary>
		static readonly ImageSource s_defaultCoverImage = BitmapSourceUtility.CreateFromByteArray(DigitalLibraryImages.DefaultCover);

		readonly IBookstoreApplicationServices m_appServices;
		readonly BookstoreProduct m_product;
		readonly ImageSource m_image;
		readonly BookstoreProductPricingViewModel m_pricing;
		readonly DispatcherCaller m_startQuickBuyCaller;

		bool m_hidePreviewButton;
		bool m_isPurchasing;
		bool m_disablePurchasing;
		bool m_canCancelQuickBuy;
		bool m_quickBuyFailed;
		string m_quickBuyStatusMessage;

		/// <summary>
		/// Loads a cover with no size constraint; falls back to the default cover when the download
		/// or decode yields null.
		/// </summary>
		public static ImageSource CreateProductImage(IHttpWebRequestFactory httpWebRequestFactory, Uri imageUri, IWorkState state)
		{
			return CreateProductImage(httpWebRequestFactory, imageUri, new BitmapSizeConstraint(), state);
		}

		public static ImageSource CreateProductImage(IHttpWebRequestFactory httpWebRequestFactory,
			Uri imageUri, BitmapSizeConstraint sizeConstraint, IWorkState state)
		{
			// Try to get the cover image and load it from stream.
			HttpWebRequest webRequest = httpWebRequestFactory.CreateHttpWebRequest(imageUri);
			// The response is copied into memory first so the bitmap decoder gets a seekable
			// stream independent of the network stream's lifetime.
			BitmapSource coverImage = HttpWebRequestUtility.ReadResponseStream(webRequest, stream =>
			{
				using (MemoryStream memoryStream = stream.CopyToMemoryStream())
				{
					return BitmapSourceUtility.CreateFromStream(memoryStream, sizeConstraint);
				}
			});

			// Callers never get null here: a failed load yields the shared default cover.
			return coverImage ?? s_defaultCoverImage;
		}

		/// <summary>
		/// Takes the product image bitmap, converts it to a png data url
		/// </summary>
		public static Uri CreateProductImageDataUri(BookstoreProductViewModel productViewModel)
		{
			// Uses the default cover as the backup and runs with no work state, so this call
			// cannot be cancelled.
			return CreateProductImageDataUri(productViewModel.m_appServices.HttpWebRequestFactory, productViewModel.m_product.ImageUri, s_defaultCoverImage, WorkState.None);
		}

		/// <summary>
		/// Takes the product image bitmap, converts it to a png data url
		/// </summary>
		public static Uri CreateProductImageDataUri(IHttpWebRequestFactory httpWebRequestFactory, Uri imageUri, ImageSource backupImageSource, IWorkState state)
		{
			// Try to get the cover image and load it from stream.
			ImageSource imageSource = CreateProductImage(httpWebRequestFactory, imageUri, new BitmapSizeConstraint { Height = 80, Width = 80, Kind = BitmapSizeConstraintKind.ShrinkOnly }, state);

			// The image is shrunk to at most 80 by 80 first, keeping the encoded PNG small enough
			// to pass the length limit below.
			Uri dataUri = ConvertImageSourceToDataUri(imageSource);
			// If we couldn't encode the image, encode the backup image instead.
			if (dataUri != null)
				return dataUri;

			// May still return null if the backup image also fails to encode or is too long.
			return ConvertImageSourceToDataUri(backupImageSource);
		}

		/// <summary>
		/// Converts an image source to a data uri for html display
		/// </summary>
		/// <param name="imageSource"></param>
		/// <returns>data uri or null if conversion fails</returns>
		public static Uri ConvertImageSourceToDataUri(ImageSource imageSource)
		{
			// A null bitmap skips encoding entirely and the method returns null.
			BitmapSource bitmap = imageSource.CreateFromImageSourceWithBestQuality();
			Uri imageUri = null;

			if (bitmap != null)
			{
				string base64Png = bitmap.ConvertToPngEncodedBase64String();
				if (base64Png == null)
				{
					Log.Info("ImageSource couldn't be encoded to Base64Png. {0}", imageSource);
				}
				else if (base64Png.Length > 65000)
				{
					Log.Info("Encoded data would be too long for a data Uri. {0}", imageSource);
				}
				else
				{
					imageUri = DataUriUtility.CreateDataUri("image/png", base64Png);
				}
			}

			return imageUri;
		}

		/// <summary>
		/// Constructs a bookstore product view model.
		/// </summary>
		public BookstoreProductViewModel(BookstoreProduct bookstoreProduct, IBookstoreApplicationServices appServices, ImageSource image)
		{
			m_product = bookstoreProduct;
			m_appServices = appServices;
			m_image = image;

			m_pricing = new BookstoreProductPricingViewModel(bookstoreProduct.Pricing);
			// Each QuickBuy waits this many seconds on the dispatcher before MakeQuickBuyRequest
			// runs; Cancel drops the pending call.
			m_startQuickBuyCaller = new DispatcherCaller(TimeSpan.FromSeconds(c_quickBuyCancelSeconds), MakeQuickBuyRequest);
		}

		/// <summary>
		/// The product's cover image.
		/// </summary>
		public ImageSource Image
		{
			get { return m_image; }
		}

		/// <summary>
		/// The product's pricing information.
		/// </summary>
		public BookstoreProductPricingViewModel Pricing
		{
			get { return m_pricing; }
		}

		/// <summary>
		/// The product's title.
		/// </summary>
		public String Title
		{
			get { return m_product.Title; }
		}

		/// <summary>
		/// The product's description.
		/// </summary>
		public String Description
		{
			get { return m_product.Description; }
		}

		/// <summary>
		/// A link where we can preview the product in the resource center.
		/// </summary>
		public Uri PreviewUri
		{
			get { return m_product.PreviewUri; }
		}

		/// <summary>
		/// Whether you can add this product to the cart.
		/// </summary>
		public bool CanAddToCart
		{
			get { return m_product.AddToCartUri != null; }
		}

		/// <summary>
		/// Whether you can quick buy this product.
		/// </summary>
		public bool CanQuickBuy
		{
			get { return m_product.QuickBuyUri != null; }
		}

		/// <summary>
		/// The product's preview url must be non-null and the caller must request that the preview
		/// button be visible.
		/// </summary>
		public bool HidePreviewButton
		{
			// Hidden when the caller asks for it or when there is no preview link; setting false
			// cannot show a button with no link.
			get { return m_hidePreviewButton || m_product.PreviewUri == null; }
			// Raises no change notification, so set this before the view binds to it.
			set { m_hidePreviewButton = value; }
		}

		/// <summary>
		/// Whether or not this product is in the process of being purchased.
		/// </summary>
		public bool IsPurchasing
		{
			get { return m_isPurchasing; }
			set { SetPropertyField(IsPurchasingProperty, value, ref m_isPurchasing); }
		}

		/// <summary>
		/// Whether purchasing of this product is disabled (i.e., we are waiting for a result from the store).
		/// </summary>
		public bool DisablePurchasing
		{
			get { return m_disablePurchasing; }
			set { SetPropertyField(DisablePurchasingProperty, value, ref m_disablePurchasing); }
		}

		/// <summary>
		/// Whether the user can cancel the quick buy.
		/// </summary>
		public bool CanCancelQuickBuy
		{
			get { return m_canCancelQuickBuy; }
			set { SetPropertyField(CanCancelQuickBuyProperty, value, ref m_canCancelQuickBuy); }
		}

		/// <summary>
		/// The status message during a quickbuy.
		/// </summary>
		public string QuickBuyStatusMessage
		{
			get { return m_quickBuyStatusMessage; }
			set { SetPropertyField(QuickBuyStatusMessageProperty, value, ref m_quickBuyStatusMessage); }
		}

		/// <summary>
		/// Whether the quickbuy failed.
		/// </summary>
		public bool QuickBuyFailure
		{
			get { return m_quickBuyFailed; }
			set { SetPropertyField(QuickBuyFailureProperty, value, ref m_quickBuyFailed); }
		}

		/// <summary>
		/// Previews the product in the resource center.
		/// </summary>
		public void ShowPreview()
		{
			// Builds the cover data URI synchronously on each call, which includes an HTTP request
			// for the image.
			m_appServices.DisplayProductPreview(m_product.ProductId, m_product.SourceResourceId, m_product.Title, CreateProductImageDataUri(m_appServices.HttpWebRequestFactory, m_product.ImageUri, s_defaultCoverImage, WorkState.None));
		}

		/// <summary>
		/// Adds the product to the cart.
		/// </summary>
		public void AddToCart()
		{
			HyperlinkUtility.LaunchDefaultBrowser(m_product.AddToCartUri);
		}

		/// <summary>
		/// Quickly buys the product.
		/// </summary>
		public void QuickBuy()
		{
			// All flags go up before scheduling so the UI blocks a second purchase and offers
			// cancel for the whole delay window.
			IsPurchasing = true;
			DisablePurchasing = true;
			CanCancelQuickBuy = true;
			QuickBuyStatusMessage = OurResources.ProductQuickBuyProcessingMessage;
			m_startQuickBuyCaller.CallSoon();
		}

		/// <summary>
		/// Cancels the quick buy.
		/// </summary>
		public void CancelQuickBuy()
		{
			// Cancels the scheduled request before clearing flags; once MakeQuickBuyRequest has
			// started, cancel is already turned off.
			QuickBuyStatusMessage = "";
			m_startQuickBuyCaller.Cancel();
			CanCancelQuickBuy = false;
			DisablePurchasing = false;
			IsPurchasing = false;
		}

		/// <summary>
		/// Opens the product page in the browser.
		/// </summary>
		public void OpenProductPage()
		{
			HyperlinkUtility.LaunchDefaultBrowser(m_product.PageUri);
		}

		/// <summary>
		/// Runs after the delay; cancel is switched off first because the purchase can no longer be
		/// withdrawn once requested.
		/// </summary>
		void MakeQuickBuyRequest()
		{
			CanCancelQuickBuy = false;
			m_appServices.QuickBuyProduct(m_product.QuickBuyUri, status =>
			{
				IsPurchasing = false;
				bool success = (status == BookstorePurchaseResponseStatus.Success);
				// Purchasing stays disabled after success so the same product is not bought twice;
				// on failure it is re-enabled for a retry.
				DisablePurchasing = success;
				QuickBuyFailure = !success;
				// FailedNoCharge gets its own message; every other non-success status shows the
				// generic failure message.
				QuickBuyStatusMessage = success ? OurResources.ProductQuickBuySuccessMessage :
					(status == BookstorePurchaseResponseStatus.FailedNoCharge) ? OurResources.ProductQuickBuyFailureNoChargeMessage :
					OurResources.ProductQuickBuyUnknownFailureMessage;
			});
		}
	}
}
