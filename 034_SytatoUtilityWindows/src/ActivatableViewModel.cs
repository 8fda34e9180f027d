/*
 * Reference-counts activation of a dispatcher-bound view model. Each Activate returns a Scope
 * wrapping Deactivate. Only the first activation and the matching last deactivation flip IsActive
 * and call the OnActivated or OnDeactivated hooks.
 */
using System.Linq.Expressions;

namespace Sytato.Utility.Windows
{
	public abstract class ActivatableViewModel : ViewModel, IActivatable
	{
		protected static readonly string IsActiveProperty = ExpressionUtility.GetPropertyName((ActivatableViewModel x) => x.IsActive);

		int m_activationCount;
		bool m_isActive;

		bool IActivatable.IsActive
		{
			get { return IsActive; }
		}

		Scope IActivatable.Activate()
		{
			VerifyAccess();

			m_activationCount++;
			// With two Activate calls the count reaches 2; disposing one scope leaves 1, so the
			// model stays active.
			if(m_activationCount == 1)
			{
				IsActive = true;

				OnActivated();
			}

			return Scope.Create(Deactivate);
		}

		void Deactivate()
		{
			VerifyAccess();

			m_activationCount--;
			if(m_activationCount == 0)
			{
				IsActive = false;

				OnDeactivated();
			}
		}

		protected bool IsActive
		{
			get
			{
				VerifyAccess();
				return m_isActive;
			}

			private set { SetPropertyField(IsActiveProperty, value, ref m_isActive); }
		}

		protected virtual void OnActivated()
		{
		}

		protected virtual void OnDeactivated()
		{
		}
	}
}
