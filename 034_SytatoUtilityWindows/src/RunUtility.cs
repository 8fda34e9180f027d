/*
 * Adds a BindableText attached property to Run elements so that a Run's Text can be driven by a
 * binding; each new value is copied into Run.Text.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Sytato.Utility.Windows
{
	public static class RunUtility
	{
		public static string GetBindableText(DependencyObject d)
		{
			return (string)d.GetValue(BindableTextProperty);
		}

		public static void SetBindableText(DependencyObject d, string value)
		{
			d.SetValue(BindableTextProperty, value);
		}


		private static void BindableTextChanged(Run run, string strOld, string strNew)
		{
			// modify the run's text, which may trigger a Change to the new property
			run.Text = strNew;
		}

		/// <summary>
		/// Registered for Run targets with an empty-string default; the last argument supplies
		/// CommonCoercions.CoerceNullStringToEmpty as the coercion for each Run.
		/// </summary>
		public static readonly DependencyProperty BindableTextProperty =
			DependencyPropertyUtility.RegisterAttached<string, Run>(
				typeof(RunUtility), "BindableText", String.Empty,
				BindableTextChanged,
				r => CommonCoercions.CoerceNullStringToEmpty);
	}
}
