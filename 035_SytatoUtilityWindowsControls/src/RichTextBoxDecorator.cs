/*
 * Keeps a wrapped RichTextBox exactly as wide as the width its layout offers, whenever that width
 * is finite.
 */
namespace Sytato.Utility.Windows.Controls {
   using System.Windows;
   using System.Windows.Controls;

   public class RichTextBoxDecorator : Decorator {
      protected override Size MeasureOverride(Size constraint) {
         RichTextBox child = Child as RichTextBox;
         // The width is only written when it differs from the offer, and an infinite width is
         // never copied.
         if ((child != null) && (child.Width != constraint.Width) && !double.IsInfinity(constraint.Width)) {
            child.Width = constraint.Width;
         }

         return base.MeasureOverride(constraint);
      }
   }
}
