/*
 * Immutable data carriers for guide transactions. GuideTemplateChangedEventArgs reports an
 * operation on a named template, optionally with its template data. GuideDocumentData ties a guide
 * id and GuideKey to a template name and the document XML.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.GuideTransactions {
    public class GuideTemplateChangedEventArgs : EventArgs {
        /// <summary>
        /// Chains to the three-argument constructor with null data, so Data is null unless a caller
        /// supplies it.
        /// </summary>
        public GuideTemplateChangedEventArgs(GuideTemplateChangedOperation operation, string strName)
            : this(operation, strName, null) {
        }

        public GuideTemplateChangedEventArgs(GuideTemplateChangedOperation operation, string strName, GuideTemplateData data) {
            // Only the name is required; data is stored as given and may be null.
            if (strName == null) {
                throw new ArgumentNullException("strName");
            }

            m_operation = operation;
            m_strName = strName;
            m_data = data;
        }

        public GuideTemplateChangedOperation Operation {
            get { return m_operation; }
        }

        public string Name {
            get { return m_strName; }
        }

        public GuideTemplateData Data {
            get { return m_data; }
        }

        private readonly GuideTemplateChangedOperation m_operation;

        private readonly string m_strName;

        private readonly GuideTemplateData m_data;
    }

    /// <summary>
    /// Guide Document Data
    /// </summary>
    public class GuideDocumentData {
        private readonly GuideKey m_key;
        private readonly string m_strTemplateName;
        private readonly string m_strXml;
        private readonly string m_strGuideId;

        /// <summary>
        /// Guide id, key and template name must be non-null, but the XML is not checked, so readers
        /// of Xml must allow for null.
        /// </summary>
        public GuideDocumentData(string strGuideId, GuideKey key, string strTemplateName, string strXml) {
            if (strGuideId == null) {
                throw new ArgumentNullException("strGuideId");
            }

            if (key == null) {
                throw new ArgumentNullException("key");
            }

            if (strTemplateName == null) {
                throw new ArgumentNullException("strTemplateName");
            }

            m_strGuideId = strGuideId;
            m_key = key;
            m_strTemplateName = strTemplateName;
            m_strXml = strXml;
        }

        public string GuideId {
            get { return m_strGuideId; }
        }

        public GuideKey Key {
            get { return m_key; }
        }

        public string TemplateName {
            get { return m_strTemplateName; }
        }

        public string Xml {
            get { return m_strXml; }
        }
    }
}
