/*
 * Builds a grid of letter buttons from the GridCharacters table and overlays rounded rectangles
 * that mark each word in Words, rebuilding everything when Words is assigned a new list. Only a
 * change of Words starts the rebuild, so GridCharacters must already hold the letters by then. A
 * rebuild clears the grid, re-attaches two canvases spanning all cells, adds one button per
 * character, records the cell size from those buttons, and only then computes the rectangles,
 * whose geometry depends on that size. Unfound rectangles sit invisible on one canvas, and found
 * ones are moved to the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Sytato.DigitalLibrary.Documents.WordFind;

using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Controls.WordFind
{
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification="If sub-classes are going to override this, then they need to do it outside of the constructor.")]
    public sealed partial class WordGridForCopy : Grid
    {
        /// <summary>
        /// The canvases and the dictionary are created once and reused across rebuilds; only the
        /// button list is replaced on each rebuild.
        /// </summary>
        public WordGridForCopy()
        {
            m_bIsSolutionDisplayed = false;
            m_UnfoundRectangleCanvas = new Canvas();
            m_FoundRectangleCanvas = new Canvas();
            m_listLetterButtons = new List<List<LetterButton>>();
            m_dictWordRectangles = new Dictionary<Word, Rectangle>();

            InitializeComponent();
        }

        public static readonly DependencyProperty GridCharactersProperty = DependencyPropertyUtility<WordGridForCopy>.Register(
            x => x.GridCharacters, new List<List<char>>());

        public List<List<char>> GridCharacters
        {
            get
            {
                return (List<List<char>>)GetValue(GridCharactersProperty);
            }
            set
            {
                SetValue(GridCharactersProperty, value);
            }
        }

        /// <summary>
        /// Assigning a different list runs OnWordsPropertyChanged; changing items inside the
        /// current list does not.
        /// </summary>
        public static readonly DependencyProperty WordsProperty = DependencyPropertyUtility<WordGridForCopy>.Register(
            x => x.Words, new List<Word>(), x => x.OnWordsPropertyChanged);

        public List<Word> Words
        {
            get
            {
                return (List<Word>)GetValue(WordsProperty);
            }
            set
            {
                SetValue(WordsProperty, value);
            }
        }

        public bool IsSolutionDisplayed
        {
            get
            {
                return m_bIsSolutionDisplayed;
            }
            set
            {
                m_bIsSolutionDisplayed = value;
            }
        }

        public int Rows
        {
            get
            {
                return GridCharacters.Count;
            }
        }

        /// <summary>
        /// Takes the width of the first row only. DrawGrid indexes every row up to this count, so
        /// each row needs at least as many characters as the first. An empty table gives 0.
        /// </summary>
        public int Columns
        {
            get
            {
                if (GridCharacters.Count > 0)
                {
                    return GridCharacters[0].Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Only rectangles still on the unfound canvas become faintly visible at 0.2; found ones
        /// already sit on the other canvas at full opacity. A later rebuild sets the unfound ones
        /// back to 0 without clearing the flag.
        /// </summary>
        public void RevealSolution()
        {
            foreach (Rectangle rect in m_UnfoundRectangleCanvas.Children)
            {
                rect.Opacity = 0.2;
            }

            m_bIsSolutionDisplayed = true;
        }

        private void ClearGrid()
        {
            // Clear the children
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();

            // The background canvas has all of the rectangles (both found and unfound) in there,
            // blocking input.  Let's clear them out as well.
            m_UnfoundRectangleCanvas.Children.Clear();
            // Clearing any explicit size lets the canvas take its size from the cells it spans.
            m_UnfoundRectangleCanvas.ClearValue(HeightProperty);
            m_UnfoundRectangleCanvas.ClearValue(WidthProperty);

            // The foreground canvas has all of the found rectangles (the more obvious ones).
            m_FoundRectangleCanvas.ClearValue(HeightProperty);
            m_FoundRectangleCanvas.ClearValue(WidthProperty);
            m_FoundRectangleCanvas.Children.Clear();

            m_listLetterButtons = new List<List<LetterButton>>();

            // Children.Clear removed both canvases as well, so they are added back here, ahead of
            // the buttons that DrawGrid adds next.
            AttachRectangleCanvases();
        }

        private void Regenerate()
        {
            // The order matters: DrawGrid records the cell size from the buttons, PlaceRectangles
            // needs that size, and found words can only be moved once their rectangles exist in
            // m_dictWordRectangles.
            ClearGrid();

            DrawGrid();

            PlaceRectangles();
            Words.Where(x => x.IsFound).ForEach(PlaceRectangleFound);
        }

        private void AttachRectangleCanvases()
        {
            // With no characters the canvases are left out of the grid, so any rectangles placed
            // on them are not shown.
            if (Rows != 0 && Columns != 0)
            {
                // Set it to span the entire grid.
                SetRowSpan(m_UnfoundRectangleCanvas, Rows);
                // Spanning every row and column puts each canvas origin at the top-left cell, the
                // same origin GridLocationToPoint measures from.
                SetColumnSpan(m_UnfoundRectangleCanvas, Columns);
                SetRowSpan(m_FoundRectangleCanvas, Rows);
                SetColumnSpan(m_FoundRectangleCanvas, Columns);

                // Add to the WordGrid
                Children.Add(m_UnfoundRectangleCanvas);
                Children.Add(m_FoundRectangleCanvas);
            }
        }

        private void OnWordsPropertyChanged(List<Word> listOld, List<Word> listNew)
        {
            // A null or empty list only clears the grid, leaving no buttons even if GridCharacters
            // holds letters.
            if (null != listNew && listNew.Count > 0)
            {
                // Get the number of rows and columns we need for the grid.
                Regenerate();
            }
            else
            {
                ClearGrid();
            }
        }

        /// <summary>
        /// A method to place the rectangles where they should be in the grid.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification="If sub-classes are going to override this, then they need to do it outside of the constructor.")]
        private void PlaceRectangles()
        {
            // This clears the dictionary and builds one positioned, rotated rectangle per word
            // from the current cell size. A list holding the same Word twice makes the dictionary
            // Add throw.
            WordGridUtility.CalculateRectangles(m_dictWordRectangles, Words, m_fCellWidth, m_fCellHeight);

            // Enumerae our words to place the rectangles where they should be.
            foreach (Word matchInfo in Words)
            {
                // Every rectangle starts on the unfound canvas; found ones are moved afterwards by
                // PlaceRectangleFound.
                m_dictWordRectangles[matchInfo].Style = (Style)FindResource("UnFoundRectangleStyle");
                m_dictWordRectangles[matchInfo].IsHitTestVisible = false; // rectangles are not clickable unless found!
                m_dictWordRectangles[matchInfo].Opacity = 0.0; // invisible until found!
                m_UnfoundRectangleCanvas.Children.Add(m_dictWordRectangles[matchInfo]);
            }
        }

        private void PlaceRectangleFound(Word word)
        {
            // An element can have only one parent panel, so the rectangle leaves the unfound
            // canvas before joining the found one. It stays not hit-testable, as PlaceRectangles
            // set it.
            m_UnfoundRectangleCanvas.Children.Remove(m_dictWordRectangles[word]);
            m_dictWordRectangles[word].Style = (Style)FindResource("FoundRectangleStyle");
            m_dictWordRectangles[word].Opacity = 1.0;
            // The check keeps a rectangle that is already on the found canvas from being added a
            // second time.
            if (!m_FoundRectangleCanvas.Children.Contains(m_dictWordRectangles[word]))
            {
                m_FoundRectangleCanvas.Children.Add(m_dictWordRectangles[word]);
            }
        }

        private void DrawGrid()
        {
            // Set up our grid.
            for (int nRow = 0; nRow < Rows; ++nRow)
            {
                RowDefinitions.Add(new RowDefinition());
            }
            for (int nColumn = 0; nColumn < Columns; ++nColumn)
            {
                ColumnDefinitions.Add(new ColumnDefinition());
            }

            for (int nRow = 0; nRow < Rows; ++nRow)
            {
                m_listLetterButtons.Add(new List<LetterButton>());
                for (int nColumn = 0; nColumn < Columns; ++nColumn)
                {
                    var btn = new LetterButton(nRow, nColumn);
                    btn.Style = (Style)FindResource("PuzzleButtonStyle"); // This should be set explicitly, because the StyleKey is NOT equal to type
                    btn.Text = GridCharacters[nRow][nColumn];
                    btn.Content = btn.Text;
                    SetRow(btn, nRow);
                    SetColumn(btn, nColumn);
                    m_listLetterButtons[nRow].Add(btn);
                    Children.Add(btn);

                    // The cell size is whatever Width and Height the button has once its style is
                    // applied. Each button overwrites it, so the last one wins and all buttons are
                    // taken to share that size. Font size is half their average, so 40 by 40 gives
                    // 20.
                    m_fCellWidth = btn.Width;
                    m_fCellHeight = btn.Height;
                    btn.FontSize = (m_fCellHeight + m_fCellWidth) / 4.0;
                }
            }
        }

        /// <summary>
        /// The unfound canvas holds every rectangle not yet found; the found canvas holds the ones
        /// moved there. Both are kept for the life of the control.
        /// </summary>
        private readonly Canvas m_UnfoundRectangleCanvas;
        private readonly Canvas m_FoundRectangleCanvas;

        private readonly Dictionary<Word, Rectangle> m_dictWordRectangles;

        /// <summary>
        /// Cell size recorded by DrawGrid and read by PlaceRectangles. It keeps its last value when
        /// a rebuild adds no buttons.
        /// </summary>
        private double m_fCellHeight;
        private double m_fCellWidth;
        private bool m_bIsSolutionDisplayed;

        /// <summary>
        /// Holds the button characters themselves.
        /// </summary>
        private List<List<LetterButton>> m_listLetterButtons;
    }
}
