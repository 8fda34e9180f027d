/*
 * Immutable record of a guide template: its required name, whether it is a system template, and
 * its XML, which may be null.
 */
using System;

namespace Sytato.DigitalLibrary.GuideTransactions
{
	public class GuideTemplateData
	{
		private readonly string m_strName;
		private readonly bool m_bIsSystem;
		private readonly string m_strXml;
		
		public GuideTemplateData(string strName, bool bIsSystem, string strXml)
		{
			if (strName == null)
			{
				throw new ArgumentNullException("strName");
			}
			m_strName = strName;
			m_bIsSystem = bIsSystem;
			m_strXml = strXml;
		}
		
		public string Name
		{
			get
			{
				return m_strName;
			}
		}
		
		public bool IsSystem
		{
			get
			{
				return m_bIsSystem;
			}
		}
		
		public string Xml
		{
			get
			{
				return m_strXml;
			}
		}
	}
}
