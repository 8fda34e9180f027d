/*
 * Adds an autocomplete popup to a hinted text box: the template supplies a popup decorator and a
 * filterable list box, located by part name when the template is applied. Callers give an item
 * list, a filter over an item and the current text, a chooser of the selected item among the
 * filtered items, and an item-to-text converter. The two text-taking functions are wrapped into
 * read-only one-argument properties that read Text when they are called. IsPopupOpen is bound
 * two-way to the decorator and is reopened on each text change if the list has items. Up and Down
 * move through the list or open it, Escape closes it, and Return or a click on an item writes the
 * converted item into Text and closes the popup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections;
using System;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// A text box that displays a hint when there is no entered text. Showing the hint does not set the
	/// Text property, so if you bind to Text, you will not get the hint value.
	/// </summary>
	[TemplatePart(Name = c_popupName, Type = typeof(PopupDecorator))]
	[TemplatePart(Name = c_entryHelperListBoxName, Type = typeof(FilterableListBox))]
	public class TextBoxWithEntryHelper : HintedTextBox
	{
		/// <summary>
		/// These must match the part names in the control template. A missing part leaves its field
		/// null, and the features that depend on it are skipped.
		/// </summary>
		private const string c_popupName = "PART_PopupDecorator";
		private const string c_entryHelperListBoxName = "PART_FilterableListBox";

		/// <summary>
		/// Hides a same-named inherited property. Because it binds two-way by default, outside
		/// bindings receive the open or closed state that this control writes.
		/// </summary>
		public static readonly new DependencyProperty IsPopupOpenProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.IsPopupOpen,
			false,
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault
			);
		public bool IsPopupOpen
		{
			get
			{
				return (bool)GetValue(IsPopupOpenProperty);
			}
			set
			{
				SetValue(IsPopupOpenProperty, value);
			}
		}

		public static readonly DependencyProperty MinPopupWidthProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.MinPopupWidth,
			double.NaN);
		public double MinPopupWidth
		{
			get
			{
				return (double)GetValue(MinPopupWidthProperty);
			}
			set
			{
				SetValue(MinPopupWidthProperty, value);
			}
		}

		public static readonly DependencyProperty MaxPopupWidthProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.MaxPopupWidth,
			double.NaN);
		public double MaxPopupWidth
		{
			get
			{
				return (double)GetValue(MaxPopupWidthProperty);
			}
			set
			{
				SetValue(MaxPopupWidthProperty, value);
			}
		}

		public static readonly DependencyProperty MinPopupHeightProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.MinPopupHeight,
			double.NaN);
		public double MinPopupHeight
		{
			get
			{
				return (double)GetValue(MinPopupHeightProperty);
			}
			set
			{
				SetValue(MinPopupHeightProperty, value);
			}
		}

		public static readonly DependencyProperty MaxPopupHeightProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.MaxPopupHeight,
			double.NaN);
		public double MaxPopupHeight
		{
			get
			{
				return (double)GetValue(MaxPopupHeightProperty);
			}
			set
			{
				SetValue(MaxPopupHeightProperty, value);
			}
		}

		public static readonly DependencyProperty FilterableItemsSourceProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.FilterableItemsSource,
			(IList)null);
		public IList FilterableItemsSource
		{
			get
			{
				return (IList)GetValue(FilterableItemsSourceProperty);
			}
			set
			{
				SetValue(FilterableItemsSourceProperty, value);
			}
		}

		public static readonly DependencyProperty FilteredItemTemplateProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.FilteredItemTemplate,
			(DataTemplate)null);
		public DataTemplate FilteredItemTemplate
		{
			get
			{
				return (DataTemplate)GetValue(FilteredItemTemplateProperty);
			}
			set
			{
				SetValue(FilteredItemTemplateProperty, value);
			}
		}

		public static readonly DependencyProperty FilteredItemContainerStyleProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.FilteredItemContainerStyle,
			(Style)null);
		public Style FilteredItemContainerStyle
		{
			get
			{
				return (Style)GetValue(FilteredItemContainerStyleProperty);
			}
			set
			{
				SetValue(FilteredItemContainerStyleProperty, value);
			}
		}

		/// <summary>
		/// The change callback rebuilds InternalFilter every time Filter is set.
		/// </summary>
		public static readonly DependencyProperty FilterProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.Filter,
			(Func<object, string, bool>)null,
			x => x.FilterChanged
			);
		public Func<object, string, bool> Filter
		{
			get
			{
				return (Func<object, string, bool>)GetValue(FilterProperty);
			}
			set
			{
				SetValue(FilterProperty, value);
			}
		}

		public static readonly DependencyProperty GetSelectedItemFromFilteredItemsProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.GetSelectedItemFromFilteredItems,
			(Func<IList, string, object>)null,
			x => x.GetSelectedItemFromFilteredItemsChanged);
		public Func<IList, string, object> GetSelectedItemFromFilteredItems
		{
			get
			{
				return (Func<IList, string, object>)GetValue(GetSelectedItemFromFilteredItemsProperty);
			}
			set
			{
				SetValue(GetSelectedItemFromFilteredItemsProperty, value);
			}
		}

		/// <summary>
		/// Used by both Return and item clicks to produce the new Text. The default calls ToString
		/// on the item.
		/// </summary>
		public static readonly DependencyProperty ConvertSelectedItemToTextProperty =
			DependencyPropertyUtility<TextBoxWithEntryHelper>.Register(
			x => x.ConvertSelectedItemToText,
			obj => obj.ToString());
		public Func<object, string> ConvertSelectedItemToText
		{
			get
			{
				return (Func<object, string>)GetValue(ConvertSelectedItemToTextProperty);
			}
			set
			{
				SetValue(ConvertSelectedItemToTextProperty, value);
			}
		}

		/// <summary>
		/// Registered read-only, so only this class can set it through the private key; other code
		/// can only read it.
		/// </summary>
		private static readonly DependencyPropertyKey InternalFilterPropertyKey =
			DependencyPropertyUtility.RegisterReadOnly<Func<object, bool>, TextBoxWithEntryHelper>(
			"InternalFilter",
			null);
		public static readonly DependencyProperty InternalFilterProperty = InternalFilterPropertyKey.DependencyProperty;
		public Func<object, bool> InternalFilter
		{
			get
			{
				return (Func<object, bool>)GetValue(InternalFilterProperty);
			}
			private set
			{
				SetValue(InternalFilterPropertyKey, value);
			}
		}

		private static readonly DependencyPropertyKey InternalGetSelectedItemFromFilteredItemsPropertyKey =
			DependencyPropertyUtility.RegisterReadOnly<Func<IList, object>, TextBoxWithEntryHelper>(
			"InternalGetSelectedItemFromFilteredItems",
			null);
		public static readonly DependencyProperty InternalGetSelectedItemFromFilteredItemsProperty = InternalGetSelectedItemFromFilteredItemsPropertyKey.DependencyProperty;
		public Func<IList, object> InternalGetSelectedItemFromFilteredItems
		{
			get
			{
				return (Func<IList, object>)GetValue(InternalGetSelectedItemFromFilteredItemsProperty);
			}
			private set
			{
				SetValue(InternalGetSelectedItemFromFilteredItemsPropertyKey, value);
			}
		}

		private PopupDecorator m_popupDecorator = null;
		private FilterableListBox m_entryHelperListBox = null;
		private CommandBinding m_selectItemCommandBinding = null;

		/// <summary>
		/// This can run more than once, so both part fields are re-read and the command wiring is
		/// rebuilt each time.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			m_popupDecorator = GetTemplateChild(c_popupName) as PopupDecorator;
			m_entryHelperListBox = GetTemplateChild(c_entryHelperListBoxName) as FilterableListBox;

			if (m_popupDecorator != null)
			{
				// Two-way, so open or close changes made on the decorator's side flow back into
				// IsPopupOpen.
				m_popupDecorator.SetBinding(
					PopupDecorator.IsPopupOpenProperty,
					new Binding()
					{
						Source = this,
						Path = new PropertyPath(IsPopupOpenProperty),
						Mode = BindingMode.TwoWay,
					});
			}

			if (m_entryHelperListBox != null)
			{
				// Clicks on list items run this command, and the command binding routes them to
				// ListBoxItem_ExecuteOnLeftClick.
				RoutedCommand executeOnLeftClickSelectItemCommand = new RoutedCommand("SelectItemCommand", typeof(TextBoxWithEntryHelper));
				// Removes the binding from a previous template application, so a stale command is
				// not left handled.
				if (m_selectItemCommandBinding != null)
				{
					CommandBindings.Remove(m_selectItemCommandBinding);
				}
				m_selectItemCommandBinding = new CommandBinding(executeOnLeftClickSelectItemCommand, ListBoxItem_ExecuteOnLeftClick);
				CommandBindings.Add(m_selectItemCommandBinding);

				// Falls back to the ListBoxItem style found by resource lookup. FindResource
				// throws if no such resource exists.
				Style oldStyle = FilteredItemContainerStyle ?? (Style)FindResource(typeof(ListBoxItem));
				Style newStyle = new Style(typeof(ListBoxItem), oldStyle);

				newStyle.Setters.Add(new Setter(CommandUtility.ExecuteOnLeftClickProperty, true));
				newStyle.Setters.Add(new Setter(CommandUtility.AttachedCommandProperty, executeOnLeftClickSelectItemCommand));

				m_entryHelperListBox.ItemContainerStyle = new Style(typeof(ListBoxItem), newStyle);
			}
		}

		private void FilterChanged(Func<object, string, bool> oldFilter, Func<object, string, bool> newFilter)
		{
			if (newFilter != null)
			{
				// The closure reads Text each time it is called, not when the filter is set. For
				// example, with Text "ab", InternalFilter(x) returns newFilter(x, "ab").
				InternalFilter = obj => newFilter(obj, Text);
			}
			else
			{
				InternalFilter = null;
			}
		}

		private void GetSelectedItemFromFilteredItemsChanged(Func<IList, string, object> oldFunction, Func<IList, string, object> newFunction)
		{
			if (newFunction != null)
			{
				// Like InternalFilter, this passes the Text current at the moment of the call.
				InternalGetSelectedItemFromFilteredItems = items => newFunction(items, Text);
			}
			else
			{
				InternalGetSelectedItemFromFilteredItems = null;
			}
		}

		protected override void OnTextChanged(System.Windows.Controls.TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			// Each edit re-opens the popup when the list box exists and has items, and closes it
			// otherwise.
			IsPopupOpen = m_entryHelperListBox != null && m_entryHelperListBox.HasItems;
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			// if there are no arrow key modifiers, the up and down keys should be used to search through the
			// autocomplete items, not to change the text caret's position.
			if (e.Key == Key.Up || e.Key == Key.Down)
			{
				// Up or Down pressed with any modifier falls through to normal text box caret
				// handling.
				if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
				{
					if (IsPopupOpen)
					{
						UpDownKeySelectorUtility.UpDownKeySelector_PreviewKeyDown(m_entryHelperListBox, e, false, false);
					}
					else
					{
						// The first plain Up or Down only opens the popup and does not move the
						// selection.
						IsPopupOpen = true;
					}
					// Marked handled in both branches, so the caret never moves for plain Up and
					// Down.
					e.Handled = true;
				}
			}

			if (IsPopupOpen)
			{
				if (e.Key == Key.Escape)
				{
					IsPopupOpen = false;
					e.Handled = true;
				}
				else if (e.Key == Key.Return)
				{
					// With no selection, Return only closes the popup. Return is never marked
					// handled here, so normal text box handling still sees it.
					if (m_entryHelperListBox != null && m_entryHelperListBox.SelectedItem != null && ConvertSelectedItemToText != null)
					{
						Text = ConvertSelectedItemToText(m_entryHelperListBox.SelectedItem);
					}
					// Setting Text runs OnTextChanged, which may reopen the popup, so it is closed
					// afterwards.
					IsPopupOpen = false;
				}
			}
		}

		private void ListBoxItem_ExecuteOnLeftClick(object sender, ExecutedRoutedEventArgs e)
		{
			System.Windows.Controls.ListBoxItem li = e.OriginalSource as System.Windows.Controls.ListBoxItem;
			if (li != null && ConvertSelectedItemToText != null)
			{
				// The clicked container's DataContext serves as the chosen item.
				Text = ConvertSelectedItemToText(li.DataContext);
			}

			// Closing after setting Text keeps the popup shut, because the text change may have
			// reopened it.
			IsPopupOpen = false;

			e.Handled = true;
		}
	}
}
