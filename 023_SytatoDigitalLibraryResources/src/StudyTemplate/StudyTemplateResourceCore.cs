/*
 * Core of a study template resource, backed by an encrypted volume. It supplies the public shim
 * and parses the template from the volume's "StudyTemplate.xml" baggage entry.
 */
using System.IO;
using System.Xml;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
    internal sealed class StudyTemplateResourceCore : EncryptedVolumeResourceCore
    {
        internal static ResourceCore Create(StudyTemplateResourceDriver driver, LicenseManager licenseManager,
            string strPath, string strResourceId, string strResourceVersion, IWorkState state)
        {
            var volume = OpenVolume(driver, licenseManager, strPath, strResourceId, strResourceVersion);
            // When OpenVolume returns null, Create returns no core either.
            return volume != null ? new StudyTemplateResourceCore(volume) : null;
        }

        protected override Resource CreateShim()
        {
            return new StudyTemplateResource(this);
        }

        /// <summary>
        /// The template is read and parsed again on every call, and each call returns a new
        /// StudyTemplate.
        /// </summary>
        internal StudyTemplate GetStudyTemplate()
        {
            using (var stream = GetBaggageStream("StudyTemplate.xml"))
            using (var reader = XmlReader.Create(stream))
            {
                // MoveToContent skips the XML declaration and whitespace so the reader sits on the
                // root element, where StudyTemplate reads its attributes.
                reader.MoveToContent();
                return new StudyTemplate(reader);
            }
        }

        private StudyTemplateResourceCore(EncryptedVolume volume) : base(volume)
        { }
    }
}
