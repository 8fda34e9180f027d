using System.Windows.Media.TextFormatting;
using System.Globalization;
using System;
using System.Windows.Media;
using System.Windows;

namespace Sytato.Utility.Windows
{
    public class StandardTextRunPropertiesBase : TextRunProperties
    {
        private Brush m_background;
        private BaselineAlignment m_baselineAlignment;
        private CultureInfo m_cultureInfo;
        private double m_fontHintingEmSize;
        private double m_fontRenderingEmSize;
        private Brush m_foreground;
        private NumberSubstitution m_numberSubstitution;
        private TextDecorationCollection m_textDecorations;
        private TextEffectCollection m_textEffects;
        private Typeface m_typeface;
        private StandardTextRunTypographyProperties m_typographyProperties;
        private bool m_bReadOnly;

        /// <summary>
        /// Gets the brush that is used to fill the background of the text.
        /// </summary>
        /// <returns>The brush that is used to fill the background of the text.</returns>
        public sealed override Brush BackgroundBrush
        {
            get { return m_background; }
        }
        
        /// <summary>
        /// Specifies the brush that is used to fill the background of the text.
        /// </summary>
        /// <param name="background">The brush that is used to fill the background of the text.</param>
        protected void SetBackgroundBrush(Brush background)
        {
            VerifyNotReadOnly();
            m_background = background;
        }
        
        /// <summary>
        /// Gets the type of vertical alignment for the run.
        /// </summary>
        /// <returns>The vertical alignment applied to the text.</returns>
        public sealed override BaselineAlignment BaselineAlignment
        {
            get { return m_baselineAlignment; }
        }

        /// <summary>
        /// Specifies the type of vertical alignment for the run.
        /// </summary>
        /// <param name="baselineAlignment">The vertical alignment applied to the text.</param>
        protected void SetBaselineAlignment(BaselineAlignment baselineAlignment)
        {
            VerifyNotReadOnly();
            m_baselineAlignment = baselineAlignment;
        }
        
        /// <summary>
        /// Gets the <see cref="T:System.Globalization.CultureInfo" /> that corresponds to the formatted text.
        /// </summary>
        /// <returns>The culture reference that describes the formatted text.</returns>
        public sealed override CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
        }
        
        /// <summary>
        /// Specifies the <see cref="T:System.Globalization.CultureInfo" /> that corresponds to the formatted text.
        /// </summary>
        /// <param name="cultureInfo">The culture reference that describes the formatted text.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="cultureInfo"/> is null.</exception>
        protected void SetCultureInfo(CultureInfo cultureInfo)
        {
            // The null check comes before the read-only check, so a null culture throws
            // ArgumentNullException whether or not the object is locked.
            if(cultureInfo == null)
                throw new ArgumentNullException("cultureInfo");
            VerifyNotReadOnly();
            m_cultureInfo = cultureInfo;
        }
        
        /// <summary>
        /// Gets the em size that is used for the hinting.
        /// </summary>
        /// <returns>The em size used for hinting.</returns>
        public sealed override double FontHintingEmSize
        {
            get { return m_fontHintingEmSize; }
        }
        
        /// <summary>
        /// Specifies the em size that is used for the hinting.
        /// </summary>
        /// <param name="fontHintingEmSize">The em size used for hinting.</param>
        protected void SetFontHintingEmSize(double fontHintingEmSize)
        {
            VerifyNotReadOnly();
            m_fontHintingEmSize = fontHintingEmSize;
        }
        
        /// <summary>
        /// Gets the em size of the font to use.
        /// </summary>
        /// <returns>The em size to use.</returns>
        public sealed override double FontRenderingEmSize
        {
            get { return m_fontRenderingEmSize; }
        }
        
        /// <summary>
        /// Specifies the em size of the font to use.
        /// </summary>
        /// <param name="fontRenderingEmSize">The em size to use.</param>
        /// <exception cref="ArgumentOutOfRangeException">The <paramref name="fontRenderingEmSize"/> is less than or equal to zero.</exception>
        protected void SetFontRenderingEmSize(double fontRenderingEmSize)
        {
            // Zero and negative sizes are rejected before the read-only check, so a bad size
            // throws ArgumentOutOfRangeException even when the object is locked.
            if(fontRenderingEmSize <= 0)
                throw new ArgumentOutOfRangeException("fontRenderingEmSize");
            VerifyNotReadOnly();
            m_fontRenderingEmSize = fontRenderingEmSize;
        }
        
        /// <summary>
        /// Gets the brush that is used to draw the text.
        /// </summary>
        /// <returns>The brush that is used to draw the text.</returns>
        public sealed override Brush ForegroundBrush
        {
            get { return m_foreground; }
        }
        
        /// <summary>
        /// Specifies the brush that is used to draw the text.
        /// </summary>
        /// <param name="foreground">The brush that is used to draw the text.</param>
        protected void SetForegroundBrush(Brush foreground)
        {
            VerifyNotReadOnly();
            m_foreground = foreground;
        }
        
        /// <summary>
        /// Gets the number substitution properties.
        /// </summary>
        /// <returns>Specifies how numbers are substituted in the text.</returns>
        public sealed override NumberSubstitution NumberSubstitution
        {
            get { return m_numberSubstitution; }
        }
        
        /// <summary>
        /// Specifies the number substitution properties.
        /// </summary>
        /// <param name="numberSubstitution">Specifies how numbers are substituted in the text.</param>
        protected void SetNumberSubstitution(NumberSubstitution numberSubstitution)
        {
            VerifyNotReadOnly();
            m_numberSubstitution = numberSubstitution;
        }
        
        /// <summary>
        /// Gets a set of text decorations to apply to the text.
        /// </summary>
        /// <returns>The set of text decorations to apply to the text.</returns>
        public sealed override TextDecorationCollection TextDecorations
        {
            get { return m_textDecorations; }
        }
        
        /// <summary>
        /// Specifies a set of text decorations to apply to the text.
        /// </summary>
        /// <param name="textDecorations">The set of text decorations to apply to the text.</param>
        protected void SetTextDecorations(TextDecorationCollection textDecorations)
        {
            VerifyNotReadOnly();
            m_textDecorations = textDecorations;
        }
        
        /// <summary>
        /// Gets the set of text effects to apply to the text.
        /// </summary>
        /// <returns>The set of effects to apply to the text.</returns>
        public sealed override TextEffectCollection TextEffects
        {
            get { return m_textEffects; }
        }
        
        /// <summary>
        /// Specifies the set of text effects to apply to the text.
        /// </summary>
        /// <param name="textEffects">The set of effects to apply to the text.</param>
        protected void SetTextEffects(TextEffectCollection textEffects)
        {
            VerifyNotReadOnly();
            m_textEffects = textEffects;
        }
        
        /// <summary>
        /// Gets the text's typeface and device fonts.
        /// </summary>
        /// <returns>The text's typeface and device fonts.</returns>
        public sealed override Typeface Typeface
        {
            get { return m_typeface; }
        }
        
        /// <summary>
        /// Specifies the text's typeface and device fonts.
        /// </summary>
        /// <param name="typeface">The text's typeface and device fonts.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="typeface"/> is null.</exception>
        protected void SetTypeface(Typeface typeface)
        {
            if(typeface == null)
                throw new ArgumentNullException("typeface");
            VerifyNotReadOnly();
            m_typeface = typeface;
        }
        
        /// <summary>
        /// Gets a set of font features to apply to the text.
        /// </summary>
        /// <returns>The set of font features to apply to the text.</returns>
        public sealed override TextRunTypographyProperties TypographyProperties
        {
            get { return m_typographyProperties; }
        }

        /// <summary>
        /// Specifies a set of font features to apply to the text.
        /// </summary>
        /// <param name="typographyProperties">The set of font features to apply to the text.</param>
        protected void SetTypographyProperties(StandardTextRunTypographyProperties typographyProperties)
        {
            VerifyNotReadOnly();
            m_typographyProperties = typographyProperties;
        }

        /// <summary>
        /// Gets or sets whether this object is locked; every protected setter throws
        /// InvalidOperationException once it is true.
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_bReadOnly; }
            set
            {
                // Assigning the current value does nothing; assigning false to a read-only object
                // throws, so locking cannot be undone.
                if(value != m_bReadOnly)
                {
                    if(!value)
                        throw new ArgumentException("Cannot set IsReadOnly to false.", "value");
                    m_bReadOnly = true;
                    // Each brush or collection is replaced by a frozen version of itself, so the
                    // drawing resources this object exposes can no longer be changed through it.
                    m_background = TextPropertiesUtility.GetAsFrozen(m_background);
                    m_foreground = TextPropertiesUtility.GetAsFrozen(m_foreground);
                    m_textDecorations = TextPropertiesUtility.GetAsFrozen(m_textDecorations);
                    m_textEffects = TextPropertiesUtility.GetAsFrozen(m_textEffects);
                    // The typography settings are swapped for a read-only form only when they are
                    // present; null stays null.
                    m_typographyProperties = m_typographyProperties != null ? m_typographyProperties.AsReadOnly() : null;
                }
            }
        }

        /// <summary>
        /// Initializes a new StandardTextRunPropertiesBase.
        /// </summary>
        protected StandardTextRunPropertiesBase()
        {
            // The defaults put text on the baseline and use the invariant culture, so CultureInfo
            // is never null; both em sizes stay 0 until they are set.
            m_baselineAlignment = BaselineAlignment.Baseline;
            m_cultureInfo = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Initializes a new StandardTextRunPropertiesBase with the given properties.
        /// </summary>
        protected StandardTextRunPropertiesBase(StandardTextRunPropertiesBase other, bool bReadOnly)
        {
            // Brushes and collections go through Copy with the read-only flag, so a read-only copy
            // holds its resources in the matching state and an editable copy holds separate ones.
            m_background = TextPropertiesUtility.Copy(other.m_background, bReadOnly);
            m_baselineAlignment = other.m_baselineAlignment;
            m_cultureInfo = other.m_cultureInfo;
            m_fontHintingEmSize = other.m_fontHintingEmSize;
            m_fontRenderingEmSize = other.m_fontRenderingEmSize;
            m_foreground = TextPropertiesUtility.Copy(other.m_foreground, bReadOnly);
            // Number substitution, culture and typeface are shared by reference with the source
            // object rather than copied.
            m_numberSubstitution = other.m_numberSubstitution;
            m_textDecorations = TextPropertiesUtility.Copy(other.m_textDecorations, bReadOnly);
            m_textEffects = TextPropertiesUtility.Copy(other.m_textEffects, bReadOnly);
            m_typeface = other.m_typeface;
            m_typographyProperties = TextPropertiesUtility.Copy(other.m_typographyProperties, bReadOnly);
            // The flag is assigned last because the field writes above go straight to the fields
            // and do not pass VerifyNotReadOnly.
            m_bReadOnly = bReadOnly;
        }

        /// <summary>
        /// Called first by every protected setter so a locked object fails rather than changing a
        /// value that others may share.
        /// </summary>
        private void VerifyNotReadOnly()
        {
            if(m_bReadOnly)
                throw new InvalidOperationException("Cannot modify a read-only object.");
        }
    }
}
