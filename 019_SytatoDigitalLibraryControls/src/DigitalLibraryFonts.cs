/*
 * Lets XAML tag an element with a text script so that its font follows the script. Setting the
 * attached AdjustFontForScript value runs a change handler that looks the script up in a fixed
 * override table. Hebrew and Syriac bind the element's FontFamily to a listed font and set a
 * relative font size of 1.33. Any other script clears that binding and resets the relative size to
 * 1.0.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.Utility.Windows;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Controls
{
	/// <summary>
	/// An immutable font entry; its FontFamily object is built once from the name in the
	/// constructor, which only this assembly can call.
	/// </summary>
	public class DigitalLibraryFont
	{
		private readonly string m_strFontFamilyName;
		public string FontFamilyName { get { return m_strFontFamilyName; } }

		private readonly FontFamily m_fontFamily;
		public FontFamily FontFamily { get { return m_fontFamily; } }

		private readonly double m_relativeSize;
		public double RelativeSize { get { return m_relativeSize; } }

		internal DigitalLibraryFont(string strFontFamilyName, double relativeSize)
		{
			this.m_strFontFamilyName = strFontFamilyName;
			this.m_fontFamily = new FontFamily(strFontFamilyName);
			this.m_relativeSize = relativeSize;
		}
	}

	public static class DigitalLibraryFonts
	{
		/// <summary>
		/// Defaults to Latin, which has no override. The handler runs only when the value changes,
		/// so it does nothing for elements left at the default.
		/// </summary>
		public static readonly DependencyProperty AdjustFontForScriptProperty = 
			DependencyPropertyUtility.RegisterAttached(typeof(DigitalLibraryFonts),"AdjustFontForScript",TextScript.Latin,(DependencyObject d,TextScript scriptOld,TextScript scriptNew)=>DigitalLibraryFonts_AdjustFontForScriptChanged(d,scriptOld,scriptNew));

		public static TextScript GetAdjustFontForScript(DependencyObject d)
		{
			return (TextScript)d.GetValue(AdjustFontForScriptProperty);
		}

		public static void SetAdjustFontForScript(DependencyObject d, TextScript value)
		{
			d.SetValue(AdjustFontForScriptProperty, value);
		}

		private static readonly Dictionary<TextScript, DigitalLibraryFont> s_dictFontOverrides = new Dictionary<TextScript,DigitalLibraryFont>() {
			{TextScript.Hebrew, new DigitalLibraryFont("SBL Hebrew",1.33) },
			{TextScript.Syriac, new DigitalLibraryFont("Estrangelo Edessa",1.33) },
		};

		/// <summary>
		/// Returns null for a script without an override.
		/// </summary>
		public static DigitalLibraryFont GetFontOverrideForScript(TextScript textScript)
		{
			return s_dictFontOverrides.GetValueOrDefault(textScript);
		}

		private static void DigitalLibraryFonts_AdjustFontForScriptChanged(DependencyObject d, TextScript scriptOld, TextScript scriptNew)
		{
			DigitalLibraryFont fontOverride;
			if(!s_dictFontOverrides.TryGetValue(scriptNew,out fontOverride))
			{
				BindingOperations.ClearBinding(d,TextElement.FontFamilyProperty);
				TextElementUtility.SetRelativeFontSize(d,1.0);
			}
			else
			{
				// A binding with no Path uses the Source object itself as the value.
				BindingOperations.SetBinding(d,TextElement.FontFamilyProperty,new Binding() { Source = fontOverride.FontFamily });
				TextElementUtility.SetRelativeFontSize(d,fontOverride.RelativeSize);
			}
		}
	}
}
