/*
 * Describes a change to a user guide template: the operation, the template name and, optionally,
 * the template data. The constructors reject a null name and any data flagged as a system
 * template, so handlers can rely on Name being set and on Data, when present, being non-system.
 */
using System;

namespace Sytato.DigitalLibrary.Guides
{
	public class UserGuideTemplateChangedEventArgs : EventArgs
	{
		private readonly GuideTemplateChangedOperation m_operation;
		private readonly string m_name;
		private readonly GuideTemplateData m_data;

		/// <summary>
		/// Leaves Data null, for operations that need only the name.
		/// </summary>
		public UserGuideTemplateChangedEventArgs(GuideTemplateChangedOperation operation, string name)
			: this(operation, name, null)
		{
		}

		public UserGuideTemplateChangedEventArgs(GuideTemplateChangedOperation operation, string name, GuideTemplateData data)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			// Null data is allowed; only non-null data flagged IsSystem is rejected.
			if (data != null && data.IsSystem)
				throw new ArgumentException("Template data must be a non system template.");
			m_operation = operation;
			m_name = name;
			m_data = data;
		}

		public GuideTemplateChangedOperation Operation
		{
			get { return m_operation; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public GuideTemplateData Data
		{
			get { return m_data; }
		}
	}
}
