/*
 * Shows the Model through ModelTemplate inside the Output element. After a model change, that view
 * is rebuilt later at background dispatcher priority rather than at once. A template change is
 * applied directly to the existing view without rebuilding it. A rebuild happens only if the
 * control is loaded when the queued call runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Sytato.Utility.Windows.Controls {
  public partial class DelayedContentControl : IComponentConnector {
    /// <summary>
    /// The default is a fresh object rather than null, so assigning null still counts as a change
    /// and queues an update.
    /// </summary>
    public static readonly DependencyProperty ModelProperty =
      DependencyPropertyUtility<DelayedContentControl>.Register(c => c.Model, new object(), x => x.ModelChanged);
    public static readonly DependencyProperty ModelTemplateProperty =
      DependencyPropertyUtility<DelayedContentControl>.Register(c => c.ModelTemplate, null, x => x.ModelTemplateChanged);

    public DelayedContentControl() {
      InitializeComponent();
    }

    public object Model {
      get { return GetValue(ModelProperty); }
      set { SetValue(ModelProperty, value); }
    }

    public DataTemplate ModelTemplate {
      get { return (DataTemplate)GetValue(ModelTemplateProperty); }
      set { SetValue(ModelTemplateProperty, value); }
    }

    /// <summary>
    /// Each change queues its own update at background priority, so the rebuild runs after
    /// higher-priority dispatcher work such as layout.
    /// </summary>
    private void ModelChanged(object oldValue, object newValue) { DispatcherUtility.BeginInvoke(Dispatcher, DispatcherPriority.Background, (Action)UpdateContent); }

    private void UpdateContent() {
      // If the control is not loaded when the queued call runs, the update is dropped and nothing
      // here queues it again.
      if (!IsLoaded)
        return;
      Output.Child = new ContentControl {
        Content = Model,
        ContentTemplate = ModelTemplate
      };
    }

    private void ModelTemplateChanged(DataTemplate oldTemplate, DataTemplate newTemplate) {
      // Only adjusts a view that already exists; before the first rebuild there is none, and the
      // template is read when the view is built.
      var cc = Output.Child as ContentControl;
      if (cc != null)
        cc.ContentTemplate = newTemplate;
    }
  }
}
