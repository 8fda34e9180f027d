namespace Sytato.Utility.Windows
{
    using System.Windows;

    /// <summary>
    /// Every value is stored in the base class. This type only adds public setters, each of which
    /// forwards to the matching base Set* method, so a new option needs both a base getter and a
    /// Set* method.
    /// </summary>
    public class StandardTextRunTypographyProperties : StandardTextRunTypographyPropertiesBase
    {
        /// <summary>
        /// A new instance starts with whatever defaults the base constructor assigns, and it is
        /// writable until AsReadOnly is called.
        /// </summary>
        public StandardTextRunTypographyProperties()
        {
        }


        #region " Properties "

        // OpenType Standard Ligature Property
        public bool StandardLigatures
        {
            get
            {
                // These properties hide base members of the same name, so the base qualifier is
                // required. Without it, the getter would call itself and overflow the stack. The
                // same holds for every getter below.
                return base.StandardLigatures;
            }
            set
            {
                // Writes go through the base Set* method and not through a base property setter.
                // Any read-only handling therefore happens in the base for every setter in this
                // class.
                this.SetStandardLigatures(value);
            }
        }

        // OpenType Contectual Ligature Property
        public bool ContextualLigatures
        {
            get
            {
                return base.ContextualLigatures;
            }
            set
            {
                this.SetContextualLigatures(value);
            }
        }

        // OpenType Discretionary Ligature Property
        public bool DiscretionaryLigatures
        {
            get
            {
                return base.DiscretionaryLigatures;
            }
            set
            {
                this.SetDiscretionaryLigatures(value);
            }
        }

        // OpenType Historical Ligature Property
        public bool HistoricalLigatures
        {
            get
            {
                return base.HistoricalLigatures;
            }
            set
            {
                this.SetHistoricalLigatures(value);
            }
        }

        // OpenType CasedForms Property
        public bool CaseSensitiveForms
        {
            get
            {
                return base.CaseSensitiveForms;
            }
            set
            {
                this.SetCaseSensitiveForms(value);
            }
        }

        // OpenType ContextualAlternates Property
        public bool ContextualAlternates
        {
            get
            {
                return base.ContextualAlternates;
            }
            set
            {
                this.SetContextualAlternates(value);
            }
        }

        // OpenType HistoricalForms Property
        public bool HistoricalForms
        {
            get
            {
                return base.HistoricalForms;
            }
            set
            {
                this.SetHistoricalForms(value);
            }
        }
        // OpenType Kerning Property
        public bool Kerning
        {
            get
            {
                return base.Kerning;
            }
            set
            {
                this.SetKerning(value);
            }
        }
        // OpenType CapitalSpacing Property
        public bool CapitalSpacing
        {
            get
            {
                return base.CapitalSpacing;
            }
            set
            {
                this.SetCapitalSpacing(value);
            }
        }


        // OpenType StylisticSet1 Property
        public bool StylisticSet1
        {
            get
            {
                return base.StylisticSet1;
            }
            set
            {
                this.SetStylisticSet1(value);
            }
        }

        // OpenType StylisticSet2 Property
        public bool StylisticSet2
        {
            get
            {
                return base.StylisticSet2;
            }
            set
            {
                this.SetStylisticSet2(value);
            }
        }

        // OpenType StylisticSet3 Property
        public bool StylisticSet3
        {
            get
            {
                return base.StylisticSet3;
            }
            set
            {
                this.SetStylisticSet3(value);
            }
        }

        // OpenType StylisticSet4 Property
        public bool StylisticSet4
        {
            get
            {
                return base.StylisticSet4;
            }
            set
            {
                this.SetStylisticSet4(value);
            }
        }

        // OpenType StylisticSet5 Property
        public bool StylisticSet5
        {
            get
            {
                return base.StylisticSet5;
            }
            set
            {
                this.SetStylisticSet5(value);
            }
        }

        // OpenType StylisticSet6 Property
        public bool StylisticSet6
        {
            get
            {
                return base.StylisticSet6;
            }
            set
            {
                this.SetStylisticSet6(value);
            }
        }

        // OpenType StylisticSet7 Property
        public bool StylisticSet7
        {
            get
            {
                return base.StylisticSet7;
            }
            set
            {
                this.SetStylisticSet7(value);
            }
        }

        // OpenType StylisticSet8 Property
        public bool StylisticSet8
        {
            get
            {
                return base.StylisticSet8;
            }
            set
            {
                this.SetStylisticSet8(value);
            }
        }

        // OpenType StylisticSet9 Property
        public bool StylisticSet9
        {
            get
            {
                return base.StylisticSet9;
            }
            set
            {
                this.SetStylisticSet9(value);
            }
        }

        // OpenType StylisticSet10 Property
        public bool StylisticSet10
        {
            get
            {
                return base.StylisticSet10;
            }
            set
            {
                this.SetStylisticSet10(value);
            }
        }

        // OpenType StylisticSet11 Property
        public bool StylisticSet11
        {
            get
            {
                return base.StylisticSet11;
            }
            set
            {
                this.SetStylisticSet11(value);
            }
        }

        // OpenType StylisticSet12 Property
        public bool StylisticSet12
        {
            get
            {
                return base.StylisticSet12;
            }
            set
            {
                this.SetStylisticSet12(value);
            }
        }

        // OpenType StylisticSet13 Property
        public bool StylisticSet13
        {
            get
            {
                return base.StylisticSet13;
            }
            set
            {
                this.SetStylisticSet13(value);
            }
        }

        // OpenType StylisticSet14 Property
        public bool StylisticSet14
        {
            get
            {
                return base.StylisticSet14;
            }
            set
            {
                this.SetStylisticSet14(value);
            }
        }

        // OpenType StylisticSet15 Property
        public bool StylisticSet15
        {
            get
            {
                return base.StylisticSet15;
            }
            set
            {
                this.SetStylisticSet15(value);
            }
        }

        // OpenType StylisticSet16 Property
        public bool StylisticSet16
        {
            get
            {
                return base.StylisticSet16;
            }
            set
            {
                this.SetStylisticSet16(value);
            }
        }

        // OpenType StylisticSet17 Property
        public bool StylisticSet17
        {
            get
            {
                return base.StylisticSet17;
            }
            set
            {
                this.SetStylisticSet17(value);
            }
        }

        // OpenType StylisticSet18 Property
        public bool StylisticSet18
        {
            get
            {
                return base.StylisticSet18;
            }
            set
            {
                this.SetStylisticSet18(value);
            }
        }

        // OpenType StylisticSet19 Property
        public bool StylisticSet19
        {
            get
            {
                return base.StylisticSet19;
            }
            set
            {
                this.SetStylisticSet19(value);
            }
        }

        // OpenType StylisticSet20 Property
        public bool StylisticSet20
        {
            get
            {
                return base.StylisticSet20;
            }
            set
            {
                this.SetStylisticSet20(value);
            }
        }

        // OpenType SlashedZero Property
        public bool SlashedZero
        {
            get
            {
                return base.SlashedZero;
            }
            set
            {
                this.SetSlashedZero(value);
            }
        }

        // OpenType MathematicalGreek Property
        public bool MathematicalGreek
        {
            get
            {
                return base.MathematicalGreek;
            }
            set
            {
                this.SetMathematicalGreek(value);
            }
        }
        // OpenType EastAsianExpertForms Property
        public bool EastAsianExpertForms
        {
            get
            {
                return base.EastAsianExpertForms;
            }
            set
            {
                this.SetEastAsianExpertForms(value);
            }
        }



        // OpenType variant property, used to specify glyph variants
        // such as superior or inferior forms.
        public FontVariants Variants
        {
            get
            {
                return base.Variants;
            }
            set
            {
                this.SetVariants(value);
            }
        }

        // OpenType capitals property, used to select 
        // forms to use in all capital or small
        // capitals situations
        public FontCapitals Capitals
        {
            get
            {
                return base.Capitals;
            }
            set
            {
                this.SetCapitals(value);
            }
        }

        // OpenType fraction property used to specify whether slash
        // separated fractions should be used.
        public FontFraction Fraction
        {
            get
            {
                return base.Fraction;
            }
            set
            {
                this.SetFraction(value);
            }
        }

        // OpenType numeral style property, roman old-style versus 
        // lining numerals.
        public FontNumeralStyle NumeralStyle
        {
            get
            {
                return base.NumeralStyle;
            }
            set
            {
                this.SetNumeralStyle(value);
            }
        }

        // OpenType numeral figure property, alignment of proportional 
        // and fixed width figures.
        public FontNumeralAlignment NumeralAlignment
        {
            get
            {
                return base.NumeralAlignment;
            }
            set
            {
                this.SetNumeralAlignment(value);
            }
        }

        // OpenType EastAsian width property, in EastAsian typography, 
        // there are two set of widths that depends on how characters and
        // latin glyphs are displayed, full width or proportional.
        public FontEastAsianWidths EastAsianWidths
        {
            get
            {
                return base.EastAsianWidths;
            }
            set
            {
                this.SetEastAsianWidths(value);
            }
        }

        // OpenType EastAsian language property, used to select language 
        // variants of glyph shapes and character mapping.
        public FontEastAsianLanguage EastAsianLanguage
        {
            get
            {
                return base.EastAsianLanguage;
            }
            set
            {
                this.SetEastAsianLanguage(value);
            }
        }

        // Value of zero means no swashes, positive numbers indicate
        // the preferred swash index
        public int StandardSwashes
        {
            get
            {
                return base.StandardSwashes;
            }
            set
            {
                // No range check is made here, so a negative value reaches SetStandardSwashes
                // unchanged. Whatever limits apply are enforced by the base.
                this.SetStandardSwashes(value);
            }
        }

        // Contextual swash selection
        public int ContextualSwashes
        {
            get
            {
                return base.ContextualSwashes;
            }
            set
            {
                // Like the other int selectors, this value is passed straight to the base without
                // validation.
                this.SetContextualSwashes(value);
            }
        }

        // Stylistic alternates selection
        public int StylisticAlternates
        {
            get
            {
                return base.StylisticAlternates;
            }
            set
            {
                this.SetStylisticAlternates(value);
            }
        }

        // Special marker feature used to select one of a set
        // of glyphs to use.
        public int AnnotationAlternates
        {
            get
            {
                return base.AnnotationAlternates;
            }
            set
            {
                this.SetAnnotationAlternates(value);
            }
        }
#endregion

        // Return a copy.
        public StandardTextRunTypographyProperties Clone()
        {
            // Passing false makes the copy writable even when this instance is read-only. Clone
            // therefore also gives a way to get an editable copy of a frozen set of options.
            return new StandardTextRunTypographyProperties(this, false);
        }

        // Return this instance if already read-only, otherwise a read-only copy.
        public StandardTextRunTypographyProperties AsReadOnly()
        {
            // An instance that is already read-only is returned as is, with no copy. Two callers
            // may then hold the same object, which is acceptable only because neither can change
            // it.
            if (this.IsReadOnly)
                return this;
            else
                return new StandardTextRunTypographyProperties(this, true);
        }
        /// <summary>
        /// This constructor is private so that copies are made only through Clone and AsReadOnly,
        /// which fix the read-only flag. Copying the values and storing the flag are both done in
        /// the base constructor.
        /// </summary>
        private StandardTextRunTypographyProperties(StandardTextRunTypographyProperties other, 
                                                    bool bReadOnly) : base(other, bReadOnly)
        {
        }

    }


}
