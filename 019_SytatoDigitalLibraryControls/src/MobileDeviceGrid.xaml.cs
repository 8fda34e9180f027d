/*
 * Builds a grid of checkboxes from code whenever DeviceModels is replaced. It has a header row of
 * application icons and names taken from the first device model, then a separator row, then one
 * row per distinct DeviceId with a checkbox under each application that device is registered for.
 * Without a CheckBoxClickBehavior, each checkbox is bound to its registration's ShouldDownload.
 * With one, each checkbox shows a combined state, and its clicks go to the behavior with the
 * registration id stored in the RegistrationId attached property. When the grid resizes, ancestors
 * shorter than the grid are grown up the Parent chain.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls
{
    /// <summary>
    /// Interaction logic for MobileDeviceGrid.xaml
    /// </summary>
    public partial class MobileDeviceGrid : UserControl
    {
        public MobileDeviceGrid()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only assigning a new collection rebuilds the grid; nothing here watches the collection's
        /// contents for changes.
        /// </summary>
        public ReadOnlyCollection<MobileDeviceViewModel> DeviceModels
        {
            get { return (ReadOnlyCollection<MobileDeviceViewModel>)GetValue(DeviceModelsProperty); }
            set { SetValue(DeviceModelsProperty, value); }
        }
        public static readonly DependencyProperty DeviceModelsProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.DeviceModels, null, x => x.DeviceModelsChanged);

        /// <summary>
        /// Like the other layout properties below, this is read only while the grid is being built,
        /// so changing it afterwards has no effect until DeviceModels is set again.
        /// </summary>
        public Visibility SeparatorVisibility
        {
            get { return (Visibility)GetValue(SeparatorVisibilityProperty); }
            set { SetValue(SeparatorVisibilityProperty, value); }
        }
        public static readonly DependencyProperty SeparatorVisibilityProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.SeparatorVisibility, Visibility.Hidden);

        /// <summary>
        /// Given to each application name under its icon; with the default Hidden the names stay
        /// invisible but keep their space in the header.
        /// </summary>
        public Visibility AppNamesVisibility
        {
            get { return (Visibility)GetValue(AppNamesVisibilityProperty); }
            set { SetValue(AppNamesVisibilityProperty, value); }
        }
        public static readonly DependencyProperty AppNamesVisibilityProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.AppNamesVisibility, Visibility.Hidden);

        /// <summary>
        /// The label appears only when this flag is true and DownloadLabel is non-empty.
        /// </summary>
        public bool ShowDownloadLabel
        {
            get { return (bool)GetValue(ShowDownloadLabelProperty); }
            set { SetValue(ShowDownloadLabelProperty, value); }
        }
        public static readonly DependencyProperty ShowDownloadLabelProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.ShowDownloadLabel, (bool)false);

        public string DownloadLabel
        {
            get { return (string)GetValue(DownloadLabelProperty); }
            set { SetValue(DownloadLabelProperty, value); }
        }
        public static readonly DependencyProperty DownloadLabelProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.DownloadLabel, (string)null);

        public Style DeviceLabelStyle
        {
            get { return (Style)GetValue(DeviceLabelStyleProperty); }
            set { SetValue(DeviceLabelStyleProperty, value); }
        }
        public static readonly DependencyProperty DeviceLabelStyleProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.DeviceLabelStyle, (Style)null);

        /// <summary>
        /// The help column is added only when this is true and HelpIconTooltip is non-empty; it
        /// comes after all application columns.
        /// </summary>
        public bool ShowHelpIconColumn
        {
            get { return (bool)GetValue(ShowHelpIconColumnProperty); }
            set { SetValue(ShowHelpIconColumnProperty, value); }
        }
        public static readonly DependencyProperty ShowHelpIconColumnProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.ShowHelpIconColumn, (bool)false);

        public string HelpIconTooltip
        {
            get { return (string)GetValue(HelpIconTooltipProperty); }
            set { SetValue(HelpIconTooltipProperty, value); }
        }
        public static readonly DependencyProperty HelpIconTooltipProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.HelpIconTooltip, (string)null);

        /// <summary>
        /// Used as the height, minimum height and minimum width of each header icon.
        /// </summary>
        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }
        public static readonly DependencyProperty IconHeightProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.IconHeight, 20d);

        /// <summary>
        /// When set, checkboxes are not bound to the view models; instead each click calls Execute
        /// with the registration id and the new IsChecked value.
        /// </summary>
        public IBehavior CheckBoxClickBehavior
        {
            get { return (IBehavior)GetValue(CheckBoxClickBehaviorProperty); }
            set { SetValue(CheckBoxClickBehaviorProperty, value); }
        }
        public static readonly DependencyProperty CheckBoxClickBehaviorProperty
            = DependencyPropertyUtility<MobileDeviceGrid>.Register(x => x.CheckBoxClickBehavior, (IBehavior)null);

        /// <summary>
        /// Registered as the DeviceModels change handler; both arguments are ignored because the
        /// grid is rebuilt from the current property values.
        /// </summary>
        private void DeviceModelsChanged(ReadOnlyCollection<MobileDeviceViewModel> oldModels, ReadOnlyCollection<MobileDeviceViewModel> newModels)
        {
            this.InitializeDeviceGrid();
        }

        /// <summary>
        /// Rebuilds everything from scratch. Column 0 (star width) holds device labels, and columns
        /// 1 to n hold one application each, in the order of the first model's registrations. Row 0
        /// is the header, row 1 is the separator, and device rows start at 2.
        /// </summary>
        private void InitializeDeviceGrid()
        {
            // Click handlers are attached only in behavior mode, so they are detached here before
            // the old checkboxes are removed.
            if (this.CheckBoxClickBehavior != null)
            {
                foreach (var checkBox in this.DeviceGrid.Children.OfType<CheckBox>())
                {
                    checkBox.Click -= this.CheckBoxClick;
                }
            }

            this.DeviceGrid.Children.Clear();
            this.DeviceGrid.ColumnDefinitions.Clear();
            this.DeviceGrid.RowDefinitions.Clear();

            // With no models the grid stays completely empty, without even a header row.
            if (this.DeviceModels == null || this.DeviceModels.Count == 0)
            {
                return;
            }

            this.DeviceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

            int col = 1;
            this.DeviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The label gets no row or column, so it sits in cell (0,0), above the column of
            // device names.
            if (this.ShowDownloadLabel && !StringUtility.IsNullOrEmpty(this.DownloadLabel))
            {
                this.DeviceGrid.Children.Add(new TextBlock { Text = this.DownloadLabel, VerticalAlignment = VerticalAlignment.Center });
            }

            // Header columns come only from the first model, so each device's registrations must
            // be in the same order for its checkboxes to land under the right icon.
            foreach (var applicationViewModel in this.DeviceModels[0].DeviceRegistrations)
            {
                this.DeviceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var stackPanel =
                    new StackPanel
                    {
                        Orientation = Orientation.Vertical,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Margin = new Thickness(4, 0, 4, 0)
                    };
                this.DeviceGrid.Children.Add(stackPanel);
                Grid.SetColumn(stackPanel, col);

                stackPanel.Children.Add(new Image
                    {
                        Source = applicationViewModel.ApplicationIcon,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Height = this.IconHeight,
                        MinHeight = this.IconHeight,
                        MinWidth = this.IconHeight,
                        ToolTip = applicationViewModel.ApplicationLabel
                    });
                stackPanel.Children.Add(
                    new TextBlock
                    {
                        Text = applicationViewModel.ApplicationLabel,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Margin = new Thickness(0, 4, 0, 0),
                        Visibility = this.AppNamesVisibility
                    });

                ++col;
            }

            // After the loop, col is the number of applications plus one (3 applications give 4),
            // so the help button lands right of the last application column.
            if (this.ShowHelpIconColumn && !StringUtility.IsNullOrEmpty(this.HelpIconTooltip))
            {
                var helpIcon = new Button { Style = this.FindResource("HelpIconStyle") as Style };
                ToolTipTextUtility.SetRestructuredTextToolTip(helpIcon, this.HelpIconTooltip);
                this.DeviceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                this.DeviceGrid.Children.Add(helpIcon);
                Grid.SetColumn(helpIcon, col);
            }

            // The separator is added after every column exists so its span also covers the help
            // column; AddSeparator moves row from 1 to 2 for the first device.
            int row = 1;
            var style = (Style)this.FindResource("DeviceSeparatorLineStyle");
            this.AddSeparator(style, ref row);

            // Several models can share a DeviceId; only the first of each group gets a row, in
            // order of first appearance, and the rest only feed the combined checkbox state below.
            foreach (var deviceViewModel in this.DeviceModels.GroupBy(device => device.DeviceId).Select(g => g.First()))
            {
                this.DeviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var textBlock = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 12, 0), Style = DeviceLabelStyle };
                TextBlockUtility.SetBindableText(textBlock, deviceViewModel.DeviceLabel);
                this.DeviceGrid.Children.Add(textBlock);
                Grid.SetRow(textBlock, row);

                // i is the 1-based position of the registration in this device's list and is used
                // directly as the column, matching the header's col numbering.
                int i = 0;
                foreach (var applicationViewModel in deviceViewModel.DeviceRegistrations)
                {
                    ++i;
                    // Unregistered applications leave their cell empty but still advance i, so
                    // later checkboxes stay in their columns.
                    if (applicationViewModel.IsRegistered)
                    {
                        var checkBox = new CheckBox { Margin = new Thickness(4, -1, 0, 1) };
                        if (this.CheckBoxClickBehavior == null)
                        {
                            // No mode is given, so IsChecked's default two-way binding writes user
                            // clicks back to ShouldDownload.
                            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding { Source = applicationViewModel, Path = new PropertyPath(MobileRegistrationViewModel.ShouldDownloadProperty) });
                        }
                        else
                        {
                            // Collects, from every model with this DeviceId, the registration that
                            // has the same RegistrationId.
                            var applicationGroup = this.DeviceModels.Where(device => device.DeviceId == deviceViewModel.DeviceId).Select(d => d.DeviceRegistrations.FirstOrDefault(x => x.RegistrationId == applicationViewModel.RegistrationId));

                            // The first value found is taken as is, and any later value that
                            // differs turns the result into null, which shows the checkbox as
                            // indeterminate. For example, true, true, false gives null, while
                            // true, true gives true.
                            bool? shouldDownload = false;
                            bool shouldDownloadIsInitialized = true;

                            foreach (var checkingApp in applicationGroup)
                            {
                                if (shouldDownloadIsInitialized)
                                {
                                    shouldDownload = checkingApp.ShouldDownload;
                                    shouldDownloadIsInitialized = false;
                                }
                                else if (shouldDownload != checkingApp.ShouldDownload)
                                {
                                    shouldDownload = null; // This fires when some devices are registered to this app, but some aren't
                                    break;
                                }
                            }

                            checkBox.IsChecked = shouldDownload;

                            checkBox.Click += this.CheckBoxClick;
                        }
                        // Stored on the checkbox so CheckBoxClick can tell which registration was
                        // clicked.
                        checkBox.SetValue(RegistrationIdProperty, applicationViewModel.RegistrationId);
                        checkBox.HorizontalAlignment = HorizontalAlignment.Center;
                        this.DeviceGrid.Children.Add(checkBox);

                        Grid.SetColumn(checkBox, i);
                        Grid.SetRow(checkBox, row);
                    }
                }

                ++row;
            }
        }

        /// <summary>
        /// Adds one auto-height row holding a border that spans every column defined so far, then
        /// advances row past it.
        /// </summary>
        private void AddSeparator(Style style, ref int row)
        {
            this.DeviceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var border = new Border { Style = style, Margin = new Thickness(0, 3, 0, 3), Visibility = this.SeparatorVisibility };
            this.DeviceGrid.Children.Add(border);
            Grid.SetRow(border, row);
            Grid.SetColumnSpan(border, this.DeviceGrid.ColumnDefinitions.Count);

            ++row;
        }

        /// <summary>
        /// Attached only in behavior mode; the array holds the registration id string first, then
        /// the nullable IsChecked as it is after the click.
        /// </summary>
        private void CheckBoxClick(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                this.CheckBoxClickBehavior.Execute(new object[] { checkBox.GetValue(RegistrationIdProperty), checkBox.IsChecked });
            }
        }

        /// <summary>
        /// Accessors for the attached property the grid sets on each checkbox it creates; an unset
        /// checkbox reads as an empty string.
        /// </summary>
        public static void SetRegistrationId(CheckBox checkBox, string value)
        {
            checkBox.SetValue(RegistrationIdProperty, value);
        }
        public static string GetRegistrationId(CheckBox checkBox)
        {
            return (string)checkBox.GetValue(RegistrationIdProperty);
        }

        public static readonly DependencyProperty RegistrationIdProperty
            = DependencyPropertyUtility.RegisterAttached<string, CheckBox>(typeof(MobileDeviceGrid), "RegistrationId", string.Empty);

        private void DeviceGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The height check starts at this control, using the grid's current actual height.
            this.CheckParentHeight(this, this.DeviceGrid.ActualHeight);
        }

        /// <summary>
        /// Walks up the Parent chain while each element is shorter than the height it must fit. A
        /// shorter element gets an explicit Height equal to its own height plus the child's, and
        /// that sum becomes what its parent must fit. For example, a control 50 high and a grid 80
        /// high set the control to 130; a parent 200 high then ends the walk. The walk also ends at
        /// an element with no FrameworkElement parent.
        /// </summary>
        private void CheckParentHeight(FrameworkElement parent, double childHeight)
        {
            if (parent != null)
            {
                var height = (double)parent.GetValue(FrameworkElement.ActualHeightProperty);

                if (height < childHeight)
                {
                    var newHeight = height + childHeight;

                    parent.SetValue(FrameworkElement.HeightProperty, newHeight);
                    this.CheckParentHeight(parent.Parent as FrameworkElement, newHeight);
                }
            }
        }
    }
}
