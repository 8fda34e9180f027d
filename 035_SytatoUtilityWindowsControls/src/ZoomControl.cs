/*
 * A WPF control that lets the user choose one zoom level from the ZoomLevels collection through a
 * combo box, a slider and zoom-in and zoom-out repeat buttons, all kept in step with the
 * two-way-bindable Value property. UpdateTicks maps each sorted level to a slider tick and stores
 * the pairing in a dictionary, so that slider positions and TickValue can be turned back into
 * levels. Any change to Value moves TickValue onto the matching tick and re-syncs the combo box
 * selection, the CanZoomIn and CanZoomOut flags and the labels of the neighbouring levels.
 * UpdateTicks runs again whenever the ZoomLevels collection is replaced or its contents change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Wintellect.PowerCollections;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Each named part is optional: OnApplyTemplate hooks up only the parts the template provides,
    /// and a missing part just drops that input.
    /// </summary>
    [TemplatePart( Name = "PART_ComboBox", Type = typeof( ComboBox ) )]
    [TemplatePart( Name = "PART_Slider", Type = typeof( Slider ) )]
    [TemplatePart( Name = "PART_ZoomOut", Type = typeof( RepeatButton ) )]
    [TemplatePart( Name = "PART_ZoomIn", Type = typeof( RepeatButton ) )]
    public class ZoomControl : Control
    {
        #region Fields
        public static readonly DependencyProperty ZoomLevelsProperty;
        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty TickValueProperty;

        /// <summary>
        /// The read-only properties can be set only through these private keys, from inside the
        /// class; outside code gets only the public DependencyProperty to read or bind.
        /// </summary>
        private static readonly DependencyPropertyKey TicksPropertyKey;
        public static DependencyProperty TicksProperty;
        private static readonly DependencyPropertyKey CanZoomInPropertyKey;
        public static DependencyProperty CanZoomInProperty;
        private static readonly DependencyPropertyKey CanZoomOutPropertyKey;
        public static DependencyProperty CanZoomOutProperty;
        private static readonly DependencyPropertyKey NextZoomInPropertyKey;
        public static DependencyProperty NextZoomInProperty;
        private static readonly DependencyPropertyKey NextZoomOutPropertyKey;
        public static DependencyProperty NextZoomOutProperty;

        /// <summary>
        /// Maps each slider tick produced by UpdateTicks to the level it stands for; it stays null
        /// until ZoomLevels first holds at least one level, and it is rebuilt whenever the levels
        /// change.
        /// </summary>
        private Dictionary<double, ZoomControlLevel> m_dictTickToZoomLevels;
        #endregion

        static ZoomControl()
        {
            ZoomLevelsProperty = DependencyPropertyUtility.Register<ObservableCollection<ZoomControlLevel>, ZoomControl>( "ZoomLevels",
                null,
                zoomer => zoomer.OnZoomLevelsPropertyChanged );

            // Value starts at level 1, which UpdateTicks always maps to tick 1.
            // BindsTwoWayByDefault makes any binding write the user's choice back to its source.
            ValueProperty = DependencyPropertyUtility.Register<ZoomControlLevel, ZoomControl>( "Value",
                new ZoomControlLevel( 1, "100% (Actual Size)" ),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                zoomer => zoomer.OnValuePropertyChanged );

            // Default tick 1 matches the default Value of level 1.
            TickValueProperty = DependencyPropertyUtility.Register<double, ZoomControl>( "TickValue",
                1,
                zoomer => zoomer.OnTickValuePropertyChanged );

            TicksPropertyKey = DependencyPropertyUtility.RegisterReadOnly<DoubleCollection, ZoomControl>( "Ticks", null );
            TicksProperty = TicksPropertyKey.DependencyProperty;

            CanZoomInPropertyKey = DependencyPropertyUtility.RegisterReadOnly<bool, ZoomControl>( "CanZoomIn", false );
            CanZoomInProperty = CanZoomInPropertyKey.DependencyProperty;

            CanZoomOutPropertyKey = DependencyPropertyUtility.RegisterReadOnly<bool, ZoomControl>( "CanZoomOut", false );
            CanZoomOutProperty = CanZoomOutPropertyKey.DependencyProperty;

            NextZoomInPropertyKey = DependencyPropertyUtility.RegisterReadOnly<string, ZoomControl>( "NextZoomIn", "" );
            NextZoomInProperty = NextZoomInPropertyKey.DependencyProperty;

            NextZoomOutPropertyKey = DependencyPropertyUtility.RegisterReadOnly<string, ZoomControl>( "NextZoomOut", "" );
            NextZoomOutProperty = NextZoomOutPropertyKey.DependencyProperty;

            // Points the control at its default style in the theme, which supplies the template
            // whose parts are looked up below.
            DefaultStyleKeyProperty.OverrideMetadata( typeof ( ZoomControl ),
                new FrameworkPropertyMetadata( typeof ( ZoomControl ) ) );
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var slider = GetTemplateChild( "PART_Slider" ) as Slider;
            if( slider != null )
            {
                slider.ValueChanged += OnSliderValueChanged;
            }

            var comboBox = GetTemplateChild( "PART_ComboBox" ) as ComboBox;
            if( comboBox != null )
            {
                comboBox.SelectionChanged += OnComboBoxSelectionChanged;
            }

            var butnZoomOut = GetTemplateChild( "PART_ZoomOut" ) as RepeatButton;
            if( butnZoomOut != null )
            {
                butnZoomOut.Click += OnZoomOutClick;
            }

            var butnZoomIn = GetTemplateChild( "PART_ZoomIn" ) as RepeatButton;
            if (butnZoomIn != null)
            {
                butnZoomIn.Click += OnZoomInClick;
            }

            // The levels may have been set before the template existed, so the combo box selection
            // is brought in line with Value as soon as the parts are present.
            SyncComboBoxSelection();
        }

        #region Properties

        public ObservableCollection<ZoomControlLevel> ZoomLevels
        {
            get { return GetValue( ZoomLevelsProperty ) as ObservableCollection<ZoomControlLevel>; }
            set { SetValue( ZoomLevelsProperty, value ); }
        }

        public ZoomControlLevel Value
        {
            get { return (ZoomControlLevel)GetValue( ValueProperty ); }
            set { SetValue( ValueProperty, value ); }
        }

        public double TickValue
        {
            get { return (double)GetValue( TickValueProperty ); }
            set { SetValue( TickValueProperty, value ); }
        }

        public DoubleCollection Ticks
        {
            get { return GetValue( TicksProperty ) as DoubleCollection; }
            private set { SetValue( TicksPropertyKey, value ); }
        }

        public bool CanZoomIn
        {
            get { return (bool)GetValue( CanZoomInProperty ); }
            private set { SetValue( CanZoomInPropertyKey, value ); }
        }

        public bool CanZoomOut
        {
            get { return (bool)GetValue( CanZoomOutProperty ); }
            private set { SetValue( CanZoomOutPropertyKey, value ); }
        }

        public string NextZoomIn
        {
            get { return (string)GetValue( NextZoomInProperty ); }
            private set { SetValue( NextZoomInPropertyKey, value ); }
        }

        public string NextZoomOut
        {
            get { return (string)GetValue( NextZoomOutProperty ); }
            private set { SetValue( NextZoomOutPropertyKey, value ); }
        }
        #endregion

        #region Event Handlers

        private void OnSliderValueChanged( object sender, RoutedPropertyChangedEventArgs<double> e )
        {
            // Slider positions that do not land exactly on a tick, or that come before any
            // levels exist, have no dictionary entry and leave Value unchanged.
            if( m_dictTickToZoomLevels != null && m_dictTickToZoomLevels.Count > 0 && m_dictTickToZoomLevels.ContainsKey( e.NewValue ) )
            {
                // The assignment is skipped when the tick's level is already current.
                if( !Value.Equals( m_dictTickToZoomLevels[ e.NewValue ] ) )
                {
                    Value = m_dictTickToZoomLevels[ e.NewValue ];
                }
            }
        }

        private void OnComboBoxSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            // Only the first newly selected item counts; a cleared selection adds no items and
            // leaves Value as it is.
            if( e.AddedItems.Count > 0 && e.AddedItems[ 0 ] != null )
            {
                var zclSelectedItem = (ZoomControlLevel)e.AddedItems[ 0 ];
                if( !Value.Equals( zclSelectedItem ) )
                {
                    Value = zclSelectedItem;
                }
            }
        }

        private void OnZoomLevelsChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            UpdateTicks();
        }

        /// <summary>
        /// Receives the old and new collections when ZoomLevels is replaced.
        /// </summary>
        private void OnZoomLevelsPropertyChanged( ObservableCollection<ZoomControlLevel> collZoomLevelsOld,
                                                  ObservableCollection<ZoomControlLevel> collZoomLevelsNew )
        {
            if( collZoomLevelsOld != null )
            {
                // Detaching from the old collection keeps its later edits from rebuilding the
                // ticks of this control.
                collZoomLevelsOld.CollectionChanged -= OnZoomLevelsChanged;
            }

            if( collZoomLevelsNew != null )
            {
                collZoomLevelsNew.CollectionChanged += OnZoomLevelsChanged;
            }

            UpdateTicks();
        }

        private void OnValuePropertyChanged( ZoomControlLevel zclValueOld, ZoomControlLevel zclValueNew )
        {
            // The ContainsValue guard makes sure the loop below finds a matching entry before the
            // enumerator runs out.
            if( m_dictTickToZoomLevels != null && m_dictTickToZoomLevels.ContainsValue( zclValueNew ) && ZoomLevels != null && ZoomLevels.Count > 0 )
            {
                var enumerator = m_dictTickToZoomLevels.GetEnumerator();
                do
                {
                    if( !enumerator.MoveNext() )
                    {
                        break;
                    }
                }
                while( !enumerator.Current.Value.Equals( Value ) );
                // Setting TickValue calls OnTickValuePropertyChanged, but that handler finds the
                // tick's level already equal to Value, so the change does not bounce back.
                TickValue = enumerator.Current.Key;
            }

            // These refresh steps run even when Value matches no level, so the buttons and labels
            // still follow a Value set from outside.
            SyncComboBoxSelection();
            CheckCanZoomInOut();
            SetRepeatButtonToolTips();
        }

        private void OnTickValuePropertyChanged( double fTickValueOld, double fTickValueNew )
        {
            // A TickValue that is not one of the generated ticks, or that comes before any levels
            // exist, leaves Value unchanged.
            if( m_dictTickToZoomLevels != null && m_dictTickToZoomLevels.ContainsKey( fTickValueNew ) && !Value.Equals( m_dictTickToZoomLevels[ fTickValueNew ] ) )
            {
                Value = m_dictTickToZoomLevels[ fTickValueNew ];
            }
        }

        private void OnZoomInClick( object sender, RoutedEventArgs e )
        {
            var zclCurrentValue = Value;

            // The loop stops at the first level above Value, or just past the level equal to
            // Value, and advances at most Count - 1 times, so when Value is already the highest
            // level, or above it, the result is the last sorted level.
            var nLoop = ZoomLevels.Count;
            // Each call to GetSortedZoomLevels builds a new sorted walk, and the first MoveNext
            // places it on the lowest level.
            var enumerator = GetSortedZoomLevels();
            enumerator.MoveNext();
            int nIteration = 1;
            bool bFound = true;
            while( bFound && nIteration < nLoop && enumerator.Current.CompareTo( zclCurrentValue ) <= 0 )
            {
                nIteration++;
                if( zclCurrentValue.Equals( enumerator.Current ) )
                    bFound = false;
                enumerator.MoveNext();
            }

            // Example with levels 0.5, 1 and 2 and Value 1: the loop passes 0.5, stops just after
            // the level equal to 1, and Value becomes 2.
            Value = enumerator.Current;
        }

        private void OnZoomOutClick( object sender, RoutedEventArgs e )
        {
            // The scan stops at the level equal to Value or at the first level above it, and the
            // level just before that one is taken; past the last level, the last level is taken.
            if( CanZoomOut && ZoomLevels.Count > 0 )
            {
                // Example with levels 0.5, 1 and 2 and Value 2: 1 is remembered while the scan
                // reaches 2, which equals Value, so Value becomes 1. With Value 1.5 the scan stops
                // at 2 because 2 is greater, and 1 is taken.
                var enumerator = GetSortedZoomLevels();
                enumerator.MoveNext();
                // zclLabelValue always holds the level just before the one being tested.
                var zclLabelValue = enumerator.Current;
                bool bFound = false;
                while( !bFound )
                {
                    zclLabelValue = enumerator.Current;
                    if( !enumerator.MoveNext() )
                    {
                        break;
                    }
                    var zclCurrentValue = enumerator.Current;
                    if( !zclCurrentValue.Equals( Value ) )
                    {
                        if( enumerator.Current.CompareTo( Value ) == 1 )
                        {
                            bFound = true;
                        }
                    }
                    else
                    {
                        bFound = true;
                    }
                }

                // When Value is already the lowest level this check skips the assignment.
                if( !zclLabelValue.Equals( Value ) )
                {
                    Value = zclLabelValue;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rebuilds the ticks and the tick-to-level dictionary from the current levels; with no
        /// levels it just disables the control.
        /// </summary>
        private void UpdateTicks()
        {
            if( ZoomLevels != null && ZoomLevels.Count > 0 )
            {
                IsEnabled = true;

                var comboBox = GetTemplateChild( "PART_ComboBox" ) as ComboBox;
                if( comboBox != null )
                {
                    // The combo box lists ZoomLevels in its own collection order, while the ticks
                    // follow sorted order.
                    comboBox.ItemsSource = ZoomLevels;
                }

                if( Ticks != null )
                {
                    // The existing Ticks collection is cleared and refilled instead of being
                    // replaced.
                    Ticks.Clear();
                }
                else
                {
                    Ticks = new DoubleCollection();
                }

                var enumerator = GetSortedZoomLevels();
                var dblCollection = new DoubleCollection();
                while( enumerator.MoveNext() )
                {
                    dblCollection.Add( enumerator.Current.Value );
                }
                // After sorting, first is the smallest level value and last is the largest.
                var first = dblCollection[ 0 ];
                var last = dblCollection[ dblCollection.Count - 1 ];
                var levelValueEnumerator = dblCollection.GetEnumerator();
                while( levelValueEnumerator.MoveNext() )
                {
                    // Levels below 1 are spread over ticks 0 up to just under 1, level 1 stays at
                    // tick 1, and levels above 1 are spread over ticks just above 1 up to 2.
                    // Example with levels 0.25, 0.5, 1, 2 and 4: the ticks are 0, 0.333, 1, 1.333
                    // and 2. The divisions cannot be by zero, because first is below 1 whenever a
                    // level is below 1 and last is above 1 whenever a level is above 1.
                    if( levelValueEnumerator.Current < 1 )
                    {
                        Ticks.Add( ( levelValueEnumerator.Current - first ) / ( 1 - first ) );
                    }
                    else if( levelValueEnumerator.Current > 1 )
                    {
                        Ticks.Add( ( levelValueEnumerator.Current - 1 ) / ( last - 1 ) + 1 );
                    }
                    else
                    {
                        Ticks.Add( levelValueEnumerator.Current );
                    }
                }

                // Levels and ticks are paired in the same sorted order, so the n-th tick maps to
                // the n-th level.
                m_dictTickToZoomLevels = new Dictionary<double, ZoomControlLevel>();
                enumerator = GetSortedZoomLevels();
                var doubleCollectionEnumerator = Ticks.GetEnumerator();
                while( enumerator.MoveNext() && doubleCollectionEnumerator.MoveNext() )
                {
                    m_dictTickToZoomLevels.Add( doubleCollectionEnumerator.Current, enumerator.Current );
                }

                SyncComboBoxSelection();
                CheckCanZoomInOut();
                SetRepeatButtonToolTips();
            }
            else
            {
                IsEnabled = false;
            }
        }

        /// <summary>
        /// Selects the combo box item that equals Value. When no such item exists, the current
        /// selection is left alone.
        /// </summary>
        private void SyncComboBoxSelection()
        {
            var comboBox = GetTemplateChild( "PART_ComboBox" ) as ComboBox;
            if( comboBox != null && ZoomLevels != null )
            {
                ZoomControlLevel zclCurSelection;
                if( comboBox.SelectedItem != null )
                {
                    zclCurSelection = (ZoomControlLevel)comboBox.SelectedItem;
                }
                else
                {
                    // With nothing selected, a default level with value 0 and a null label stands
                    // in, so any real Value counts as different.
                    zclCurSelection = new ZoomControlLevel();
                }

                if( !Value.Equals( zclCurSelection ) )
                {
                    var zclEnumerator = ZoomLevels.GetEnumerator();
                    do
                    {
                        if( !zclEnumerator.MoveNext() )
                        {
                            break;
                        }
                    }
                    while( !Value.Equals( zclEnumerator.Current ) );

                    // The loop can end without finding a match, so this check sets the selection
                    // only when a matching level was found and the combo box already holds items.
                    if( Value.Equals( zclEnumerator.Current ) && comboBox.Items.Count > 0 )
                    {
                        comboBox.SelectedItem = zclEnumerator.Current;
                    }
                }
            }
        }

        /// <summary>
        /// Compares Value with the smallest and largest levels to decide which zoom directions are
        /// still open.
        /// </summary>
        private void CheckCanZoomInOut()
        {
            var enumerator = GetSortedZoomLevels();
            // Both flags are reset first, so when there are no levels both stay false.
            CanZoomIn = false;
            CanZoomOut = false;

            if( enumerator != null )
            {
                enumerator.MoveNext();
                var first = enumerator.Current.Value;
                // Zooming out is possible only when Value lies above the smallest level.
                if( Value.Value > first )
                {
                    CanZoomOut = true;
                }

                while( enumerator.MoveNext() ) ;
                // The enumerator has been run to its end, and the level it then reports is treated
                // as the largest.
                var last = enumerator.Current.Value;
                if( Value.Value < last )
                {
                    CanZoomIn = true;
                }
            }
        }

        /// <summary>
        /// Walks ZoomLevels in collection order, not sorted order. label keeps the label of the
        /// item just before the one that equals Value. Example with items 50%, 100% and 200% and
        /// Value 100%: NextZoomOut becomes the 50% label and NextZoomIn the 200% label. When Value
        /// is the first item, NextZoomOut is the empty label.
        /// </summary>
        private void SetRepeatButtonToolTips()
        {
            if( ZoomLevels != null )
            {
                var label = "";
                var enumerator = ZoomLevels.GetEnumerator();
                while( enumerator.MoveNext() && !Value.Equals( enumerator.Current ) )
                {
                    label = enumerator.Current.Label;
                }
                // Moves one step past the matching item, to the item that follows it.
                enumerator.MoveNext();

                NextZoomOut = label;
                NextZoomIn = enumerator.Current.Label;
            }
        }

        /// <summary>
        /// Returns a new enumerator over the levels, sorted and deduplicated by the
        /// PowerCollections Algorithms helpers; the callers depend on ascending order by CompareTo.
        /// It returns null when ZoomLevels is null.
        /// </summary>
        private IEnumerator<ZoomControlLevel> GetSortedZoomLevels()
        {
            if( ZoomLevels != null )
            {
                var sortedZoomLevels = Algorithms.Sort( ZoomLevels );
                var collSortedLevelsNoDups = Algorithms.RemoveDuplicates( sortedZoomLevels );
                return collSortedLevelsNoDups.GetEnumerator();
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// One zoom level: a scale factor where 1 is actual size, and the text shown for it.
    /// </summary>
    public struct ZoomControlLevel: IComparable<ZoomControlLevel>, IEquatable<ZoomControlLevel>
    {
        public ZoomControlLevel( double fValue )
        {
            m_fValue = fValue;
            // Builds the label from the percentage; for example, 0.5 is formatted with 50 through
            // the ZoomPercentage resource under the current culture.
            m_strLabel = Sytato.Globalization.Culture.Current.Format( OurResources.ZoomPercentage, fValue*100.0 );
        }

        public ZoomControlLevel( double fValue, string strLabel )
        {
            m_fValue = fValue;
            m_strLabel = strLabel;
        }

        /// <summary>
        /// Orders by Value only, so two levels with the same factor but different labels compare as
        /// equal here.
        /// </summary>
        public int CompareTo( ZoomControlLevel other )
        {
            if( Value < other.Value )
                return -1;
            return Value == other.Value ? 0 : 1;
        }

        /// <summary>
        /// Equality needs both the Value and the Label to match, which is stricter than CompareTo.
        /// The lookups in ZoomControl use this stricter test.
        /// </summary>
        public bool Equals( ZoomControlLevel other )
        {
            return Value == other.Value && Label == other.Label;
        }

        /// <summary>
        /// The combo box shows each level by its label.
        /// </summary>
        public override string ToString()
        {
            return Label;
        }

        public double Value
        {
            get { return m_fValue; }
            set { m_fValue = value; }
        }

        public string Label
        {
            get { return m_strLabel; }
            set { m_strLabel = value; }
        }

        private double m_fValue;
        public string m_strLabel;
    }
}
