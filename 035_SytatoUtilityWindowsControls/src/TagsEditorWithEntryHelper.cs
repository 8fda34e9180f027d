/*
 * Variant of TagsEditor whose runs edit their text through a TextBoxWithEntryHelper. The editor
 * stores the suggestion settings as its own dependency properties: source list, item template,
 * filter, selection chooser and item-to-text converter. Each run's text box style binds those
 * settings back to this editor, so changing them here reaches the text box of every run, including
 * runs created later. Unlike FilterableListBox, the filter and the chooser here take an extra
 * string argument.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;

namespace Sytato.Utility.Windows.Controls
{
  public class TagsEditorWithEntryHelper : TagsEditor
  {
    #region DEPENDENCY PROPERTIES

    /// <summary>
    /// Registered without a change callback; the editor only holds the value for the runs' text
    /// boxes to bind to, as with the other four properties.
    /// </summary>
    public static readonly DependencyProperty FilterableItemsSourceProperty =
      DependencyPropertyUtility<TagsEditorWithEntryHelper>.Register
      (
      x => x.FilterableItemsSource,
      null
      );

    public IList FilterableItemsSource
    {
      get { return (IList)GetValue(FilterableItemsSourceProperty); }
      set { SetValue(FilterableItemsSourceProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty FilteredItemTemplateProperty =
      DependencyPropertyUtility<TagsEditorWithEntryHelper>.Register
      (
      x => x.FilteredItemTemplate,
      null
      );
    
    public DataTemplate FilteredItemTemplate
    {
      get { return (DataTemplate)GetValue(FilteredItemTemplateProperty); }
      set { SetValue(FilteredItemTemplateProperty, value); }
    }
    
    // -----------------------------------------------------------------------

    public static readonly DependencyProperty FilterProperty =
      DependencyPropertyUtility<TagsEditorWithEntryHelper>.Register
      (
      x => x.Filter,
      null
      );
        
    public Func<object, string, bool> Filter
    {
      get { return (Func<object, string, bool>)GetValue(FilterProperty); }
      set { SetValue(FilterProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty GetSelectedItemFromFilteredItemsProperty =
      DependencyPropertyUtility<TagsEditorWithEntryHelper>.Register
      (
      x => x.GetSelectedItemFromFilteredItems,
      null
      );
    
    public Func<IList, string, object> GetSelectedItemFromFilteredItems
    {
      get { return (Func<IList, string, object>)GetValue(GetSelectedItemFromFilteredItemsProperty); }
      set { SetValue(GetSelectedItemFromFilteredItemsProperty, value); }
    }

    // -----------------------------------------------------------------------

    public static readonly DependencyProperty ConvertSelectedItemToTextProperty =
      DependencyPropertyUtility<TagsEditorWithEntryHelper>.Register
      (
      x => x.ConvertSelectedItemToText,
      obj => obj.ToString()
      );

    public Func<object, string> ConvertSelectedItemToText
    {
      get { return (Func<object, string>)GetValue(ConvertSelectedItemToTextProperty); }
      set { SetValue(ConvertSelectedItemToTextProperty, value); }
    }

    #endregion

    /// <summary>
    /// TagsEditor's constructor also calls this, before any constructor body of this class runs, so
    /// it uses only dependency properties and resources. FindResource throws if no style for
    /// TextBoxWithEntryHelper is reachable from this editor.
    /// </summary>
    protected override EditableRun CreateRunCore()
    {
      EditableRunWithEntryHelper run = new EditableRunWithEntryHelper();

      // Based on the style found under the type key, so the text box keeps its usual look; each
      // setter below adds one binding.
      Style textBoxStyle = new Style(typeof(TextBoxWithEntryHelper), (Style)FindResource(typeof(TextBoxWithEntryHelper)));
      textBoxStyle.Setters.Add(new Setter(TextBoxWithEntryHelper.FilterableItemsSourceProperty, BindToSelf(FilterableItemsSourceProperty)));
      textBoxStyle.Setters.Add(new Setter(TextBoxWithEntryHelper.FilteredItemTemplateProperty, BindToSelf(FilteredItemTemplateProperty)));
      textBoxStyle.Setters.Add(new Setter(TextBoxWithEntryHelper.FilterProperty, BindToSelf(FilterProperty)));
      textBoxStyle.Setters.Add(new Setter(TextBoxWithEntryHelper.GetSelectedItemFromFilteredItemsProperty, BindToSelf(GetSelectedItemFromFilteredItemsProperty)));
      textBoxStyle.Setters.Add(new Setter(TextBoxWithEntryHelper.ConvertSelectedItemToTextProperty, BindToSelf(ConvertSelectedItemToTextProperty)));

      run.TextBoxStyle = textBoxStyle;
      run.BindPromptTextToHintText = false;

      return run;
    }

    /// <summary>
    /// Uses this editor as the source and the property identifier as the path, so the bound text
    /// box follows later changes of that property.
    /// </summary>
    private Binding BindToSelf(DependencyProperty property)
    {
      return new Binding()
      {
        Source = this,
        Path = new PropertyPath(property)
      };
    }
  }
}
