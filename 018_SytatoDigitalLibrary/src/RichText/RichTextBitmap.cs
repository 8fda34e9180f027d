using System.CodeDom.Compiler;
using System.Windows.Media.Imaging;
using System.Xml;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.RichText
{
    [GeneratedCode("RichTextCodeGen", "1.0.0.0")]
    [ObjectiveCVisible]
    public class RichTextBitmap : RichTextInlineObject, IRichTextConvertibleInlineObject
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextBitmap"/> class.
        /// </summary>
        public RichTextBitmap()
        {
        }

        #endregion // Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the bitmap.
        /// </summary>
        public BitmapSource Bitmap { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double? Width
        {
            get { return GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double? Height
        {
            get { return GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alt text.
        /// </summary>
        public string Text
        {
            get { return GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion // Public Properties

        #region Convenience Properties

        public string AltText
        {
            get { return Text; }
            set { Text = value; }
        }

        #endregion // Convenience Properties
        
        #region Global Constructors

        public RichTextBitmap Clone()
        {
            return (RichTextBitmap)CloneCore();
        }

        #endregion Global Constructors

        #region Global Methods
        
        public override void InheritFrom(RichTextElement elem)
        {
            var bitmap = elem as RichTextBitmap;
            if (bitmap != null)
                InheritBitmapProperties(bitmap, this);

            base.InheritFrom(elem);
        }

        #endregion //Global Methods

        #region Protected Constructors
        /// <summary>
        /// Copies an existing <see cref="RichTextBitmap"/> instance.
        /// </summary>
        protected RichTextBitmap(RichTextBitmap elem)
            : base(elem)
        {
            InheritBitmapProperties(elem, this);
        }
        #endregion //Protected Constructors

        #region Protected Methods

        /// <summary>
        /// Returns a clone of this <see cref="RichTextBitmap"/>.
        /// </summary>
        /// <returns>
        /// The <see cref="RichTextBitmap"/> cloned from this one.
        /// </returns>
        protected override RichTextElement CloneCore()
        {
            return new RichTextBitmap(this);
        }

        protected override string XmlName
        {
            get { return "Bitmap"; }
        }

        protected override void WriteXmlAttributes(RichTextAttributeWriter writer, RichTextSerializer serializer)
        {
            base.WriteXmlAttributes(writer, serializer);

            writer.WriteAttribute(RichTextAttributeName.Width, RichTextSerializer.ToString(Width));
            writer.WriteAttribute(RichTextAttributeName.Height, RichTextSerializer.ToString(Height));
            writer.WriteAttribute(RichTextAttributeName.Text, Text);
        }

        protected override void ReadXmlAttributes(RichTextAttributeReader reader, RichTextSerializer serializer, RichTextSerializationCache cache)
        {
            base.ReadXmlAttributes(reader, serializer, cache);

            Width = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.Width));
            Height = RichTextSerializer.ToDouble(reader.GetAttribute(RichTextAttributeName.Height));
            Text = reader.GetAttribute(RichTextAttributeName.Text);
        }
        #endregion //Protected Methods

        #region Private Methods

        private static void InheritBitmapProperties(RichTextBitmap from, RichTextBitmap to)
        {
            if (to.Bitmap == null)
                to.Bitmap = from.Bitmap;

            RichTextPropertyElement.InheritProperty(WidthProperty, from, to);
            RichTextPropertyElement.InheritProperty(HeightProperty, from, to);
            RichTextPropertyElement.InheritProperty(TextProperty, from, to);
        }

        #endregion //Private Methods

        #region RichTextPropertyElement Registrations

        private static readonly RichTextProperty<double?, double> WidthProperty = RichTextPropertyElement.RegisterValueProperty<double>();
        private static readonly RichTextProperty<double?, double> HeightProperty = RichTextPropertyElement.RegisterValueProperty<double>();
        private static readonly RichTextProperty<string, string> TextProperty = RichTextPropertyElement.RegisterReferenceProperty<string>();

        #endregion // RichTextPropertyElement Registrations

        #region IRichTextConvertibleInlineObject Implementation

        string IRichTextConvertibleInlineObject.ToPlainText(IWorkState state)
        {
            return AltText;
        }

        string IRichTextConvertibleInlineObject.ToRtf(IWorkState state)
        {
            string content = null;
            if (Bitmap != null)
                content = BitmapSourceUtility.ConvertToRtf(Bitmap, Width, Height);
            return content;
        }

        string IRichTextConvertibleInlineObject.ToHtml(IWorkState state, ExternalFileStore externalFileStore)
        {
            string content = null;
            if (Bitmap != null)
            {
                string relPath = null;
                string imgSrc = null;
                if (externalFileStore != null)
                {
                    externalFileStore.Extension = BitmapSourceUtility.DefaultImageFileExtension;
                    imgSrc = externalFileStore.AddFile(BitmapSourceUtility.ConvertToPngEncodedBytes(Bitmap), out relPath);
                }
                content = BitmapSourceUtility.ConvertToHtml(Bitmap, relPath, imgSrc, Width, Height, AltText);
            }
            return content;
        }

        void IRichTextConvertibleInlineObject.ToXaml(
            IWorkState state,
            XmlWriter xmlWriter,
            string strBaggagePath)
        {
            if (Bitmap != null)
                BitmapSourceUtility.WriteAsXamlToXml(Bitmap, xmlWriter, strBaggagePath, Width, Height);
        }

        #endregion // IRichTextConvertibleInlineObject Implementation
    }
}
