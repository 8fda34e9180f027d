using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A titled set of a resource's display parts (e.g. the inline parts) that is shown or hidden as a
	/// whole; each part can also be switched on its own.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ResourceDisplayPartSet : NotifyPropertyChangedThreadAffinedBase
	{
		public static readonly string IsEnabledProperty = ExpressionUtility.GetPropertyName<ResourceDisplayPartSet, bool>(x => x.IsEnabled);

		public ResourceDisplayPartSet(string strTitle, IEnumerable<ResourceDisplayPartModel> parts)
		{
			m_strTitle = strTitle;
			m_parts = parts.OrderBy(x => x.IndexDefault).ToList().AsReadOnly();
			m_bIsEnabled = true;
		}

		public string Title
		{
			get
			{
				VerifyAccess();
				return m_strTitle;
			}
		}

		public ReadOnlyCollection<ResourceDisplayPartModel> DisplayParts
		{
			get
			{
				VerifyAccess();
				return m_parts;
			}
		}

		public bool IsEnabled
		{
			get
			{
				VerifyAccess();
				return m_bIsEnabled;
			}
			set
			{
				VerifyAccess();
				SetPropertyField(IsEnabledProperty, value, ref m_bIsEnabled);
			}
		}

		readonly string m_strTitle;
		readonly ReadOnlyCollection<ResourceDisplayPartModel> m_parts;
		bool m_bIsEnabled;
	}
}
