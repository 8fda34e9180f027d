/*
 * Display model for an XPS document item. BeginLoadMedia starts LoadWork, which creates an
 * XpsViewModel over the baggage named by MediaName and then generates related media. Only after it
 * switches back to the synchronization context does it hand the view and related items to the
 * model. A scope unloads a view that was built but not handed over if the work stops early.
 * UnloadMedia reports the whole item as viewed and releases the view, and GetDisplayImage renders
 * the loaded document to a bitmap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.Threading;
using System.Windows.Xps.Packaging;
using System.Collections.ObjectModel;
using Sytato.Utility.Windows.Printing;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    internal sealed class XpsDisplayModel : MediaItemDisplayModel
    {
        #region Fields

        public static readonly String XpsViewProperty = ExpressionUtility.GetPropertyName((XpsDisplayModel x) => x.XpsView);

        private XpsViewModel m_view;

        private AsyncWorkToken m_work;

        #endregion Fields

        #region Constructors
        public XpsDisplayModel(MediaResourceDisplay display, ResourceDisplayArticle article, int nIndex, MediaMetadata metadata)
            : base(display, article, nIndex, metadata)
        {
        }
        #endregion

        public XpsViewModel XpsView
        {
            get
            {
                return m_view;
            }
            private set
            {
                SetPropertyField(XpsViewProperty, value, ref m_view);
            }
        }

        public override void BeginLoadMedia()
        {
            // Loads only when no view exists and no work is running with a live token, so a call
            // made while a load is in flight does not start a second one.
            if (m_view == null &&
                (IsWorking == false || m_work == null))
            {
                DispatcherAsyncWorker.Start(ResourceDisplay.AsyncWorkGroup, LoadWork(this), ref m_work);
            }
        }

        public override void UnloadMedia()
        {
            AsyncWorkTokenUtility.Cancel(ref m_work);

            if (m_view != null)
            {
                // XPS items are always reported as fully viewed: 0 to 10000 on the
                // parts-of-ten-thousand scale that AudioVideoDisplayModel uses.
                ResourceDisplay.TrackResourceView(this.Index, 0, 10000);

                IsMediaLoaded = false;

                m_view.UnloadMedia();
                m_view = null;
                RelatedItems = null;
            }
        }

		public override BitmapSource GetDisplayImage(Size displaySize)
		{
            if (m_view != null)
            {
                // Starts from the metadata page size, adjusts it against displaySize with
                // SizeUtility.ScaleUniformToFit, then renders at the truncated integer size. Null
                // is returned when there is no view or the view has no document.
                Size sizePage = new Size(MetadataWidth, MetadataHeight);
                SizeUtility.ScaleUniformToFit(ref sizePage, displaySize);

                var doc = XpsView.XpsDocument;
                return (doc == null) ? null : MediaResourceUtility.GetXpsAsBitmap(doc,
                    (int)sizePage.Width,
                    (int)sizePage.Height,
                    BitmapRenderQuality.SmoothingAndAntiAliasing,
                    WorkState.None);
            }

            return null;
		}

        #region Misc

        private static IEnumerable<AsyncAction> LoadWork(XpsDisplayModel model)
        {
            XpsViewModel view = null;
            // Captures the local view so the scope can unload a view that was created but not yet
            // handed to the model.
            Action cancelBehavior = () =>
            {
                if (view != null)
                {
                    view.UnloadMedia();
                    view = null;
                }
            };

            ReadOnlyCollection<RelatedMediaItemModel> listRelated;
            using (model.StartWorking())
            using (Scope scope = Scope.Create(cancelBehavior))
            {
                yield return AsyncActions.SwitchToThreadPool;

                // Load up the XpsDocument
                AsyncWorkItem<XpsViewModel> loadXpsAction;
                yield return AsyncActions.Execute(XpsViewModel.Create(model.ResourceDisplay.AsyncWorkGroup, "stream://" + Guid.NewGuid(), () => model.ResourceDisplay.Resource.OpenBaggage(model.MediaName)), out loadXpsAction);
                view = loadXpsAction.Result;

                yield return AsyncActions.SwitchToThreadPool;

                AsyncWorkItem<ReadOnlyCollection<RelatedMediaItemModel>> generateRelatedAction;
                yield return AsyncActions.Execute(GenerateRelatedMediaModels(model), out generateRelatedAction);
                listRelated = generateRelatedAction.Result;

                // The model's properties are assigned only after this switch back to the
                // synchronization context.
                yield return AsyncActions.SwitchToSyncContext;

                // The view is handed over to the model, so it must not be unloaded
                scope.Cancel();
            }

            // Assign all our media data
            model.XpsView = view;
            // IsMediaLoaded is set last, after the view and the related items are in place.
            model.RelatedItems = listRelated;
            model.IsMediaLoaded = true;
        }
        #endregion
    }
}
