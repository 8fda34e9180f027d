/*
 * Holds one IsDefault flag whose setter goes through the base class so that a change raises
 * property-change notification.
 */
namespace Sytato.Utility.Windows.Controls
{
	public sealed class DefaultTick : NotifyPropertyChangedBase
	{
		private bool m_bIsDefault;
		public bool IsDefault
		{
			get { return m_bIsDefault; }
			set { base.SetPropertyField<bool>("IsDefault", value, ref m_bIsDefault); }
		}
	}
}
