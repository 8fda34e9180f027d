/*
 * Loads an image item's bitmap and related items off the UI thread when the item is loaded, and
 * drops them when it is unloaded. BeginLoadMedia starts the LoadWork iterator in the display's
 * work group and keeps its token in m_work, so UnloadMedia can cancel it. LoadWork decodes and
 * freezes the bitmap on the thread pool, builds the related items, then returns to the
 * synchronization context to publish Image, RelatedItems and IsMediaLoaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
	/// <summary>
	/// The model of an image item: the bitmap is read from the resource's baggage when the item is loaded.
	/// </summary>
	internal class ImageDisplayModel : MediaItemDisplayModel
	{
		public static readonly string ImageProperty = ExpressionUtility.GetPropertyName((ImageDisplayModel x) => x.Image);

		public ImageDisplayModel(MediaResourceDisplay display, ResourceDisplayArticle article, int nIndex, MediaMetadata metadata)
			: base(display, article, nIndex, metadata)
		{
		}

		/// <summary>
		/// Gets the loaded bitmap, or null until the item is loaded.
		/// </summary>
		public BitmapSource Image
		{
			get { return m_image; }
			private set { SetPropertyField(ImageProperty, value, ref m_image); }
		}

		public override void BeginLoadMedia()
		{
			// A load starts only while no bitmap is held and no load is both running and tracked
			// by a token.
			if (m_image == null && (IsWorking == false || m_work == null))
				DispatcherAsyncWorker.Start(ResourceDisplay.AsyncWorkGroup, LoadWork(this), ref m_work);
		}

		public override void UnloadMedia()
		{
			AsyncWorkTokenUtility.Cancel(ref m_work);

			// Without a bitmap nothing was shown, so the view is tracked and the state reset only
			// then.
			if (m_image != null)
			{
				// A shown image counts as fully viewed (0 to 10000 ten-thousandths).
				ResourceDisplay.TrackResourceView(this.Index, 0, 10000);

				IsMediaLoaded = false;
				Image = null;
				RelatedItems = null;
			}
		}

		public override BitmapSource GetDisplayImage(Size displaySize)
		{
			return Image;
		}

		private static IEnumerable<AsyncAction> LoadWork(ImageDisplayModel model)
		{
			BitmapSource image;
			ReadOnlyCollection<RelatedMediaItemModel> listRelated;
			using (model.StartWorking())
			{
				yield return AsyncActions.SwitchToThreadPool;

				image = MediaResourceUtility.GetResourceImage(model.ResourceDisplay.Resource, model.MediaName);
				// A frozen bitmap can be read on the UI thread even though it was created on a
				// pool thread.
				if (image != null && image.CanFreeze)
					image.Freeze();

				AsyncWorkItem<ReadOnlyCollection<RelatedMediaItemModel>> generateRelatedAction;
				yield return AsyncActions.Execute(GenerateRelatedMediaModels(model), out generateRelatedAction);
				listRelated = generateRelatedAction.Result;

				yield return AsyncActions.SwitchToSyncContext;
			}

			// Set after the working scope ends, on the synchronization context the iterator
			// switched back to.
			model.Image = image;
			model.RelatedItems = listRelated;
			model.IsMediaLoaded = true;
		}

		BitmapSource m_image;
		AsyncWorkToken m_work;
	}
}
