/*
 * A WPF control that shows a catalog record's description and rendered citation. RecordId,
 * Catalog, DeviceResourceManager and CitationFormatName each re-coerce the read-only Model when
 * they change. Coercion builds a fresh ResourceInfoModel, or null if any of the first three is
 * missing. The Model change handler then shows or hides the container and refills both rich-text
 * blocks. The description is capped in height until its hyperlink is clicked.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility;
using Sytato.DigitalLibrary.Controls.Converters;
using System.Linq.Expressions;

namespace Sytato.DigitalLibrary.Controls
{
    /// <summary>
    /// Interaction logic for CatalogInfoView.xaml
    /// </summary>
    public partial class CatalogInfoView : UserControl
    {
        public static DependencyProperty RecordIdProperty = DependencyPropertyUtility.Register<Nullable<long>, CatalogInfoView>(
            "RecordId", null, instance => (record, oldRecord) => instance.CoerceValue(ModelProperty));
        public static DependencyProperty CatalogProperty = DependencyPropertyUtility.Register<LibraryCatalog, CatalogInfoView>(
            "Catalog", null, instance => (catalog, oldCatalog) => instance.CoerceValue(ModelProperty));
        public static DependencyProperty DeviceResourceManagerProperty = DependencyPropertyUtility.Register<DeviceResourceManager, CatalogInfoView>(
            "DeviceResourceManager", null, instance => (deviceResourceManager, oldDeviceResourceManager) => instance.CoerceValue(ModelProperty));
        /// <summary>
        /// Model's key is private, so only coercion through CoerceModel sets it;
        /// CatalogInfoModelChanged reacts to each new value.
        /// </summary>
        private static DependencyPropertyKey ModelPropertyKey = DependencyPropertyUtility.RegisterReadOnly<ResourceInfoModel, CatalogInfoView>(
            "Model", null, instance => instance.CatalogInfoModelChanged, c => c.CoerceModel);
        internal static DependencyProperty ModelProperty = ModelPropertyKey.DependencyProperty;
        /// <summary>
        /// Reapplied on every model change, so an expanded description collapses again when the
        /// record changes.
        /// </summary>
        private const double c_defaultDescriptionTextMaxHeight = 120;

        public CatalogInfoView()
        {
            InitializeComponent();
            // The initial null Model raises no change, so this call hides the container and clears
            // both texts before any inputs arrive.
            CatalogInfoModelChanged(null, null);
        }

        public Nullable<long> RecordId
        {
            get { return (Nullable<long>)GetValue(RecordIdProperty); }
            set { SetValue(RecordIdProperty, value); }
        }

        public LibraryCatalog Catalog
        {
            get { return (LibraryCatalog)GetValue(CatalogProperty); }
            set { SetValue(CatalogProperty, value); }
        }

        public DeviceResourceManager DeviceResourceManager
        {
            get { return (DeviceResourceManager)GetValue(DeviceResourceManagerProperty); }
            set { SetValue(DeviceResourceManagerProperty, value); }
        }

        public static string CatalogInfoViewEditionHelp
        {
            get { return ResourceInfoModel.EditionHelp; }
        }

        internal ResourceInfoModel Model
        {
            get { return (ResourceInfoModel)GetValue(ModelProperty); }
        }

        /// <summary>
        /// A format change also rebuilds the whole model, since the citation is rendered only
        /// inside the Model change handler.
        /// </summary>
        public static readonly DependencyProperty CitationFormatNameProperty = DependencyPropertyUtility.Register<string, CatalogInfoView>(
            "CitationFormatName", null, instance => (format, oldFormat) => instance.CoerceValue(ModelProperty));

        public string CitationFormatName
        {
            get { return (string)GetValue(CitationFormatNameProperty); }
            set { SetValue(CitationFormatNameProperty, value); }
        }

        private void CatalogInfoModelChanged(ResourceInfoModel oldModel, ResourceInfoModel newModel)
        {
            Container.Visibility = newModel == null ? Visibility.Hidden : Visibility.Visible;
            DescriptionText.MaxHeight = c_defaultDescriptionTextMaxHeight;
            if (newModel != null)
            {
                // Both reads of the model happen inside the Activate scope, which is disposed
                // before layout runs.
                using (((IActivatable) newModel).Activate())
                {
                    RichTextToTextElements.SetRichText(DescriptionText, newModel.Description);
                    RichTextToTextElements.SetRichText(CitationText, CitationFieldsToRichTextConverter.GetRenderedCitationAsRichText(CitationFormatName, newModel.CitationFields));
                }
                // Forces measure and arrange so the trimming check below sees the new text under
                // the 120 cap.
                UpdateLayout();
                // Re-evaluates IsTextTrimmed for the description after layout.
                DescriptionText.CoerceValue(TextBlockUtility.IsTextTrimmedProperty);
            }
            else
            {
                RichTextToTextElements.SetRichText(DescriptionText, null);
                RichTextToTextElements.SetRichText(CitationText, null);
            }
        }

        /// <summary>
        /// The incoming value is ignored and a new model is built on every coercion. Returning null
        /// clears Model, so the panel hides whenever the record id, catalog or
        /// resource manager is missing.
        /// </summary>
        private object CoerceModel(ResourceInfoModel value)
        {
            if (RecordId == null || Catalog == null || DeviceResourceManager == null)
            {
                return null; 
            }
            // RecordId is known to be non-null here, so .Value cannot throw; a new model is
            // created even if the record is unchanged.
            return new ResourceInfoModel(Catalog, DeviceResourceManager, Catalog.GetResourceInfo(RecordId.Value));
        }

        /// <summary>
        /// Maps a BookEdition to the name from LibraryCatalog.GetBookEditionDisplayName for
        /// bindings.
        /// </summary>
        public static readonly IValueConverter EditionKindConverter =
            TypedValueConverter.Create((BookEdition bookEdition) => LibraryCatalog.GetBookEditionDisplayName(bookEdition));

        /// <summary>
        /// The inline object converter ignores the settings and hyperlink flag and always builds
        /// the default inline for the object.
        /// </summary>
        public static readonly RichTextToTextElementsSettings MobileDevicesRichTextSettings =
            new RichTextToTextElementsSettings()
            {
                InlineObjectConverter = (settings, inline, bInHyperlink) => RichTextToTextElementsSettingsUtility.CreateDefaultInlineObjectInline(inline),
            };

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the local MaxHeight lets the description grow to full height until the next
            // model change restores the cap.
            DescriptionText.ClearValue(TextBlock.MaxHeightProperty);
        }
    }
}
