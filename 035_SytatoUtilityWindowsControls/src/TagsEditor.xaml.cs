/*
 * Edits a list of string tags as a row of editable runs inside TagContainer. Setting Tags rebuilds
 * the row: one run per tag, an optional toggle button, a separator after each tag, and a trailing
 * empty run for new input. Typing in any run collects the text of all runs back into Tags. A new
 * EditButtonStyle replays the same rebuild, and subclasses supply their own run type through
 * CreateRunCore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;

namespace Sytato.Utility.Windows.Controls
{
  /// <summary>
  /// Interaction logic for TagsEditor.xaml
  /// </summary>
  public partial class TagsEditor : UserControl
  {
    /// <summary>
    /// Two-way by default, so a bound source receives the new list that Tag_TextChanged assigns.
    /// </summary>
    public static readonly DependencyProperty TagsProperty =
      DependencyPropertyUtility.Register<System.Collections.Generic.IList<string>, TagsEditor>
      (
        "Tags",
        null,
        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
        instance => instance.TagsChanged
      );

    public System.Collections.Generic.IList<string> Tags
    {
      get { return (System.Collections.Generic.IList<string>)GetValue(TagsProperty); }
      set { SetValue(TagsProperty, value); }
    }
    
    // editbutton wrapper properties
    public static readonly DependencyProperty EditButtonStyleProperty =
      DependencyPropertyUtility.Register<Style, TagsEditor>
      (
        "EditButtonStyle",
        null,
        instance => instance.EditButtonStyleChanged
      );

    public Style EditButtonStyle
    {
      get { return (Style)GetValue(EditButtonStyleProperty); }
      set { SetValue(EditButtonStyleProperty, value); }
    }

    /// <summary>
    /// Factory hook; CreateRun adds the prompt text and the change handler to whatever run this
    /// returns.
    /// </summary>
    protected virtual EditableRun CreateRunCore()
    {
      return new EditableRun();
    }

    public TagsEditor()
    {
      InitializeComponent();

      // One empty run gives an entry point before Tags is ever set.
      TagContainer.Inlines.Add(CreateRun());
    }

    /// <summary>
    /// Skips the separator text and button inlines that TagsChanged places between runs.
    /// </summary>
    private IEnumerable<EditableRun> Runs
    {
      get 
      {
        foreach (Inline inline in TagContainer.Inlines)
        {
          if (inline is EditableRun)
          {
            yield return (EditableRun)inline;
          }
        }
      }
    }

    private void EditButtonStyleChanged(Style listTagsOld, Style listTagsNew)
    {
      // Passes the current list as both old and new, so the runs are rebuilt with or without
      // buttons under the new style.
      TagsChanged(Tags, Tags);
    }

    private void TagsChanged(IList<string> listTagsOld, IList<string> listTagsNew)
    {
      // Detaching first keeps removed runs from calling Tag_TextChanged after they leave the
      // container.
      foreach (EditableRun run in Runs)
      {
        run.TextChanged -= new TextChangedEventHandler(Tag_TextChanged);
      }

      TagContainer.Inlines.Clear();

      if (listTagsNew != null)
      {
        foreach (string strTag in listTagsNew)
        {
          EditableRun run = CreateRun(strTag);
          TagContainer.Inlines.Add(run);

          // -- maybe add a little button
          if (EditButtonStyle != null)
          {
            ToggleButton btn = new ToggleButton()
            {
              Style = EditButtonStyle,
            };

            // ToggleButton.IsChecked binds two-way by default, so the button both shows and
            // switches the run's IsEditable.
            Binding b = new Binding("IsEditable") { Source = run };
            BindingOperations.SetBinding(btn, ToggleButton.IsCheckedProperty, b);

            TagContainer.Inlines.Add(btn);
          }

          // Every tag, the last one included, is followed by the separator and a space as plain
          // text before the trailing run.
          TagContainer.Inlines.Add(OurResources.TagsEditorSeparator + " ");
        }
      }

      {
        // Trailing empty run where a new tag is typed; it shows the plain prompt.
        Inline run = CreateRun();
        TagContainer.Inlines.Add(run);
      }
    }

    private EditableRun CreateRun()
    {
      return CreateRun(null);
    }

    private EditableRun CreateRun(string strTag)
    {
      EditableRun run = CreateRunCore();
      run.PromptText = OurResources.TagsEditorPrompt;

      if (strTag != null)
      {
        run.Text = strTag;
        // Runs holding a tag switch from the new-tag prompt to the edit prompt.
        run.PromptText = OurResources.TagsEditorEditPrompt;
      }

      run.TextChanged += new TextChangedEventHandler(Tag_TextChanged);
      return run;
    }

    private void Tag_TextChanged(object sender, TextChangedEventArgs e)
    {
      List<string> listTags = new List<string>();

      foreach (EditableRun run in Runs)
      {
        if (!string.IsNullOrEmpty(run.Text))
        {
          // One run may hold several tags; with a separator of ",", a run holding "a, b,,c "
          // yields "a", "b" and "c" after trimming and dropping blanks.
          string[] strArray = run.Text.Split(new string[] { OurResources.TagsEditorSeparator }, StringSplitOptions.RemoveEmptyEntries);
          var tags = from s in strArray select s.Trim() into strTag where !string.IsNullOrEmpty(strTag) select strTag;
          listTags.AddRange(tags);
        }
      }

      // A new list instance always fires TagsChanged, which replaces every run, the one being
      // typed in included.
      Tags = listTags;
    }
  }
}
