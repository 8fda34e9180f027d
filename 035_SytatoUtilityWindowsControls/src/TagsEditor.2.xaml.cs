/*
 * Edits a list of tags as EditableRun inlines inside TagContainer. Each tag gets a run followed by
 * a separator taken from OurResources, and a trailing empty run takes a new tag. Any text change
 * in a run gathers all non-empty runs into a new list and writes it to Tags. That write makes
 * TagsChanged tear down and recreate every run. m_bStealFocus carries the edit across this round
 * trip, so focus lands in the fresh trailing run.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;

using Sytato.Utility;

#endregion

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Interaction logic for TagsEditor.xaml
	/// </summary>
	public partial class TagsEditor : UserControl
	{
		#region Data

		public static readonly DependencyProperty TagsProperty = DependencyPropertyUtility.Register<IList<string>, TagsEditor> (
			"Tags",
			null,
			FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
			instance => instance.TagsChanged) ;

		/// <summary>
		/// Set by an edit just before it writes Tags. The rebuild that the write causes clears it
		/// and moves focus into the trailing empty run.
		/// </summary>
		Boolean m_bStealFocus ;

		#endregion // Data

		#region Implementation (instance)

		public TagsEditor ()
		{
			InitializeComponent () ;

			m_bStealFocus = false ;

			// Until Tags is set, this single empty run with the prompt text keeps the editor from
			// being blank.
			TagContainer.Inlines.Add (CreateRun ()) ;
		}

		public IList<string> Tags
		{
			get
			{
				return (IList<string>) GetValue (TagsProperty) ;
			}

			set
			{
				SetValue (TagsProperty, value) ;
			}
		}

		private IEnumerable<EditableRun> Runs
		{
			get
			{
				foreach (var inline in TagContainer.Inlines)
				{
					if (inline is EditableRun)
					{
						yield return (EditableRun) inline ;
					}
				}
			}
		}

		private void TagsChanged (IList<string> listTagsOld, IList<string> listTagsNew)
		{
			// Handlers are unhooked before the inlines are cleared, so discarded runs can no
			// longer trigger a write to Tags.
			foreach (var run in Runs)
			{
				run.TextChanged -= Tag_TextChanged ;
			}

			TagContainer.Inlines.Clear () ;

			if (listTagsNew != null)
			{
				foreach (String strTag in listTagsNew)
				{
					TagContainer.Inlines.Add (CreateRun (strTag)) ;
					TagContainer.Inlines.Add (OurResources.TagsEditorSeparator) ;
				}
			}

			var run2 = CreateRun () ;
			TagContainer.Inlines.Add (run2) ;

			if (m_bStealFocus)
			{
				m_bStealFocus = false ;
				run2.Focus () ;
			}
		}

		private EditableRun CreateRun ()
		{
			return CreateRun (null) ;
		}

		private EditableRun CreateRun (String strTag)
		{
			var run = new EditableRun () ;
			run.PromptText = OurResources.TagsEditorPrompt ;

			if (strTag != null)
			{
				run.Text = strTag ;
				run.PromptText = OurResources.TagsEditorEditPrompt ;
			}

			run.TextChanged += Tag_TextChanged ;

			return run ;
		}

		private void Tag_TextChanged (Object sender, TextChangedEventArgs e)
		{
			var listTags = new List<string> () ;

			foreach (EditableRun run in Runs)
			{
				// Clearing a run's text drops that tag, so runs holding "a", "" and "b" produce
				// the list ["a", "b"].
				if (!String.IsNullOrEmpty (run.Text))
				{
					listTags.Add (run.Text) ;
				}
			}

			m_bStealFocus = true ;

			Tags = listTags ;
		}

		#endregion
	}
}
