/*
 * Turns up to six text inputs into a read-only distance matrix. A change to any text property
 * coerces Matrix. The coercion callback ignores the incoming value and rebuilds the matrix from
 * every non-empty text, split into word tokens. Because the property key is private, Matrix gets
 * its value only through that coercion.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Sytato.Utility;

namespace VectorSimilarity
{
    public class TextToDistanceMatrixDataModel : DependencyObject
    {
        public static readonly DependencyProperty TextAProperty = DependencyProperty.Register("TextA", typeof(string), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, OnTextChanged));
        public static readonly DependencyProperty TextBProperty = DependencyProperty.Register("TextB", typeof(string), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, OnTextChanged));
        public static readonly DependencyProperty TextCProperty = DependencyProperty.Register("TextC", typeof(string), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, OnTextChanged));
        public static readonly DependencyProperty TextDProperty = DependencyProperty.Register("TextD", typeof(string), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, OnTextChanged));
        public static readonly DependencyProperty TextEProperty = DependencyProperty.Register("TextE", typeof(string), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, OnTextChanged));
        public static readonly DependencyProperty TextFProperty = DependencyProperty.Register("TextF", typeof(string), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, OnTextChanged));
        /// <summary>
        /// Matrix is registered read-only with a null default and no change callback. Until a text
        /// property changes and triggers CoerceValue, it holds that null default.
        /// </summary>
        private static readonly DependencyPropertyKey MatrixPropertyKey = DependencyProperty.RegisterReadOnly("Matrix", typeof(DistanceMatrix<string>), typeof(TextToDistanceMatrixDataModel), new PropertyMetadata(null, null, CoerceDistanceMatrix));
        public static readonly DependencyProperty MatrixProperty = MatrixPropertyKey.DependencyProperty;

        public DistanceMatrix<string> Matrix
        {
            get { return (DistanceMatrix<string>)GetValue(MatrixProperty); }
        }

        public string TextA
        {
            get { return (string)GetValue(TextAProperty); }
            set { SetValue(TextAProperty, value); }
        }

        public string TextB
        {
            get { return (string)GetValue(TextBProperty); }
            set { SetValue(TextBProperty, value); }
        }

        public string TextC
        {
            get { return (string)GetValue(TextCProperty); }
            set { SetValue(TextCProperty, value); }
        }

        public string TextD
        {
            get { return (string)GetValue(TextDProperty); }
            set { SetValue(TextDProperty, value); }
        }

        public string TextE
        {
            get { return (string)GetValue(TextEProperty); }
            set { SetValue(TextEProperty, value); }
        }

        public string TextF
        {
            get { return (string)GetValue(TextFProperty); }
            set { SetValue(TextFProperty, value); }
        }

        private static void OnTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Coercing reruns CoerceDistanceMatrix, which recomputes the whole matrix from all six
            // texts, not just the one that changed.
            obj.CoerceValue(MatrixProperty);
        }

        private static object CoerceDistanceMatrix(DependencyObject obj, object value)
        {
            // Texts are collected in order from A to F, and null or empty ones are skipped. The
            // matrix entries therefore follow the order of the surviving texts, and duplicate
            // texts stay as separate entries.
            var lstNonEmptyText = new List<string>();
            foreach (var dp in EnumerableUtility.Enumerate(TextAProperty, TextBProperty, TextCProperty, TextDProperty, TextEProperty, TextFProperty))
            {
                var strText = (string)obj.GetValue(dp);
                if (!string.IsNullOrEmpty(strText))
                    lstNonEmptyText.Add(strText);
            }

            // Tokens come from a split on whitespace, then a split on '.', ',' and ';', then
            // trimming, then dropping empty strings. For example, "Hello, world. Bye" becomes
            // "Hello,", "world.", "Bye", then "Hello", "", "world", "", "Bye", and finally Hello,
            // world, Bye. Letter case is kept as it is.
            return DistanceMatrix<string>.ComputeVectors(lstNonEmptyText, strInput => strInput.Split()
              .SelectMany(strSplit => strSplit.Split('.', ',', ';')).Select(strTrim => strTrim.Trim())
              .Where(strCheck => !string.IsNullOrEmpty(strCheck)));
        }
    }
}
