using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Sytato.Utility.Windows;
using Sytato.Utility.Logging;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Calculates localized strings in a different manner as the normal mechanism for this.
	/// The normal mechanism is complex and requires a lot of markup.
	/// This approach allows the customization of the appearance of localized strings without affecting the translation process.
	/// It allows the standard localization system to have one string for all formulations of the string,
	/// and for formatting to be handled inside a Panel object.
	/// Using this it is possible to have different types of underlines, postfixes, and put different features inside
	/// the middle of a localized string.
	/// </summary>
	public class PanelUtility
	{
		/// <summary>
		/// Holds a template such as "Click {Link} now": text around each {Name} becomes TextBlocks,
		/// and each placeholder is replaced by the panel child with that Name.
		/// </summary>
		public static readonly DependencyProperty LocalizedChildrenProperty
			= DependencyPropertyUtility.RegisterAttached
				<string, Panel>(typeof(PanelUtility), "LocalizedChildren", (string)null, LocalizedChildrenChanged);
		public static readonly DependencyProperty LocalizedTextBlockStyleProperty
			= DependencyPropertyUtility.RegisterAttached
				<Style, Panel>(typeof(PanelUtility), "LocalizedTextBlockStyle", (Style)null);

		private static Logger Log = LogManager.GetLogger("PanelUtility");

		#region Getter/Setters for attached properties

		public static string GetLocalizedChildren(DependencyObject dependencyObject)
		{
			return (string)dependencyObject.GetValue(LocalizedChildrenProperty);
		}

		public static void SetLocalizedChildren(DependencyObject dependencyObject, string value)
		{
			dependencyObject.SetValue(LocalizedChildrenProperty, value);
		}

		public static Style GetLocalizedTextBlockStyle(DependencyObject dependencyObject)
		{
			return (Style) dependencyObject.GetValue(LocalizedTextBlockStyleProperty);
		}

		public static void SetLocalizedTextBlockStyle(DependencyObject dependencyObject, Style style)
		{
			dependencyObject.SetValue(LocalizedTextBlockStyleProperty, style);
		}

		#endregion

		private static void LocalizedChildrenChanged(Panel panel, string oldValue, string newValue)
		{
			// A null or empty template leaves the current children alone.
			if (StringUtility.IsNullOrEmpty(newValue))
				return;
			// Waits for initialization so that children declared in XAML exist before they are
			// rearranged.
			if (!panel.IsInitialized)
				panel.Initialized += Panel_Initialized;
			else
				UpdatePanel(panel);
		}

		private static void Panel_Initialized(object sender, EventArgs e)
		{
			if (!(sender is Panel))
				return;

			Panel panel = (Panel)sender;
			panel.Initialized -= Panel_Initialized;

			UpdatePanel(panel);
		}

		[SuppressMessage("", "CA1062", Justification = "Call to internal method with null check.")]
		private static void UpdatePanel(Panel panel)
		{
			System.Windows.Style styleTextBlock = GetLocalizedTextBlockStyle(panel);
			// The style is bound to the attached property rather than copied, so later style
			// changes reach the generated TextBlocks. It is null when no style was set when this
			// runs.
			var bindingStyle = styleTextBlock == null ? null : new Binding {
				Path = new PropertyPath(LocalizedTextBlockStyleProperty),
				Source = panel,
			};
			string strLocalizedChildren = GetLocalizedChildren(panel);
			Dictionary<string, FrameworkElement> dictChildren = new Dictionary<string, FrameworkElement>();
			// Named children, including those kept earlier in a hider, are collected first; this
			// makes the template able to run again.
			StoreAndClearChildren(panel, dictChildren);

			// Add back in the children, by replacing anything in {} including the {} with a child with this name
			Regex childRE = new Regex(@"{([A-Za-z0-9_]+)}");
			int nCharIndex = 0;
			foreach (Match match in childRE.Matches(strLocalizedChildren))
			{
				int nPrecedingStringLength = match.Index - nCharIndex;
				if (nPrecedingStringLength > 0)
				{
					System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
					textBlock.Text = (strLocalizedChildren.Substring(nCharIndex, nPrecedingStringLength));
					if (bindingStyle != null)
						textBlock.SetBinding(System.Windows.Controls.TextBlock.StyleProperty, bindingStyle);
					panel.Children.Add(textBlock);
				}

				// Match.Groups[0] = {...}, Match.Groups[1] = ...
				Verify.IsTrue(match.Groups.Count > 1);
				string strName = match.Groups[1].Value;
				// Each named child can be placed only once. A second placeholder with the same
				// name is logged as not found.
				if (dictChildren.ContainsKey(strName))
				{
					FrameworkElement child = dictChildren[strName];
					panel.Children.Add(child);
					dictChildren.Remove(strName);
				}
				else
				{
					Log.Error("Child with Name=\"{0}\" not found.  Panel.Name=\"{1}\"", strName, panel.Name);
				}

				nCharIndex = match.Index + match.Length;
			}

			if (nCharIndex < strLocalizedChildren.Length)
			{
				TextBlock textBlock = new TextBlock();
				textBlock.Text = strLocalizedChildren.Substring(nCharIndex);
				if (bindingStyle != null)
					textBlock.SetBinding(TextBlock.StyleProperty, bindingStyle);
				panel.Children.Add(textBlock);
			}

			// Add in the remaining children in a hidden form so that they are still available / referencable
			{
				// Named children that the template does not use are kept in a collapsed hider, so
				// bindings and later updates can still find them.
				var hider = new LocalizedChildrenHider();
				hider.Visibility = Visibility.Collapsed;
				foreach (var child in dictChildren.Values)
				{
					if (!StringUtility.IsNullOrEmpty(child.Name))
					{
						hider.Children.Add(child);
					}
				}
				if (0 != hider.Children.Count)
					panel.Children.Add(hider);
			}
		}

		private class LocalizedChildrenHider : Panel { }

		[SuppressMessage("", "CA1062", Justification = "Called from an internal method with a null check.")]
		private static void StoreAndClearChildren(Panel panel, Dictionary<string, FrameworkElement> dictChildren)
		{
			foreach (var child in panel.Children)
			{
				// Recurses into hiders left by an earlier update, so children hidden before can be
				// used again.
				if (child is LocalizedChildrenHider)
				{
					StoreAndClearChildren((Panel)child, dictChildren);
				}
				else if (child is FrameworkElement)
				{
					var childElement = (FrameworkElement)child;
					if (!StringUtility.IsNullOrEmpty(childElement.Name))
					{
						dictChildren[childElement.Name] = childElement;
					}
				}
			}
			// Unnamed children, such as TextBlocks from an earlier pass, are not stored, so
			// clearing the panel drops them.
			panel.Children.Clear();
		}
	}
}
