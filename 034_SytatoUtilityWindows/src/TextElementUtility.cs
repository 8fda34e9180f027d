using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using Sytato.Utility.Windows.Converters;
namespace Sytato.Utility.Windows
{
	// ****************************************************************
	/// <summary>
	/// Well known utility methods for TextElement instances
	/// </summary>
	public static class TextElementUtility
	{
		// ----------------------------------------------------------------
		/// <summary>
		/// Defines an attached property that binds the font size of an element to the font size
		/// of its parent element, scaled by the given factor
		/// </summary>
		public static readonly DependencyProperty RelativeFontSizeProperty
			= DependencyPropertyUtility.RegisterAttached<Nullable<double>, DependencyObject>
			(
				typeof( TextElementUtility ),
				"RelativeFontSize",
				null,
				TextElementUtility_RelativeFontSizeChanged
			);
		/// <summary>
		/// Gets the relative font size of a TextElement instance
		/// </summary>
		/// <param name="d"></param> The TextElement to get the relative font size of
		/// <returns></returns> The relative font size of <paramref name="d"/>
		public static Nullable<double> GetRelativeFontSize( DependencyObject d )
		{
			// This throws if d is null. It returns null when no relative size has been set.
			return ( Nullable<double> )d.GetValue( RelativeFontSizeProperty );
		}
		/// <summary>
		/// Sets the relative font size for <paramref name="d"/>
		/// </summary>
		/// <param name="d"></param> The TextElement to set the relative font size of
		public static void SetRelativeFontSize( this DependencyObject d, Nullable<double> value )
		{
			// Assigning null removes the font size binding through the change handler.
			d.SetValue( RelativeFontSizeProperty, value );
		}
		/// <summary>
		/// Returns the live child collection of a text container: inlines, blocks or list items,
		/// depending on its type. Any other type, including a null argument, throws
		/// InvalidOperationException.
		/// </summary>
		public static IList GetTextElementChildren( DependencyObject d )
		{
			// Elements holding inlines
			if ( d is TextBlock ) { return ( ( TextBlock )d ).Inlines; }
			// The checks run in a fixed order. Span is a base class of Bold, Italic, Hyperlink and
			// similar inlines, so those types also return their Inlines.
			if ( d is Paragraph ) { return ( ( Paragraph )d ).Inlines; }
			if ( d is Span ) { return ( ( Span )d ).Inlines; }

			// Elements holding blocks
			if ( d is Section ) { return ( ( Section )d ).Blocks; }
			if ( d is FlowDocument ) { return ( ( FlowDocument )d ).Blocks; }
			if ( d is TableCell ) { return ( ( TableCell )d ).Blocks; }
			if ( d is ListItem ) { return ( ( ListItem )d ).Blocks; }
			// AnchoredBlock covers both Figure and Floater.
			if ( d is AnchoredBlock ) { return ( ( AnchoredBlock )d ).Blocks; }
			// Holds a collection of ListItems
			if ( d is List ) { return ( ( List )d ).ListItems; }

			// Other Controls
			if ( d is RichTextBox ) { return ( ( RichTextBox )d ).Document.Blocks; }

			throw new InvalidOperationException();
		}
		// ----------------------------------------------------------------
		private static void TextElementUtility_RelativeFontSizeChanged( DependencyObject d, Nullable<double> fOld, Nullable<double> fNew )
		{
			// A null factor removes the binding, so the font size goes back to being inherited or
			// set in some other way. Clearing the binding also removes any other binding on
			// FontSize, not only one set here.
			if ( !fNew.HasValue ) {
				BindingOperations.ClearBinding( d, TextElement.FontSizeProperty );
				return;
			}
			// The font size is bound to the FontSize of the nearest FrameworkElement ancestor and
			// multiplied by the new factor through the ScaleValue converter. Any FontSize set
			// locally on the element is replaced by this binding.
			BindingOperations.SetBinding( d, TextElement.FontSizeProperty, new Binding {
				Path = new PropertyPath( TextElement.FontSizeProperty ),
				RelativeSource = new RelativeSource( RelativeSourceMode.FindAncestor, typeof( FrameworkElement ), 1 ),
				Converter = CommonConverters.ScaleValue,
				ConverterParameter = fNew,
			} );
		}
	}
}
