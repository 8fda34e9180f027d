/*
 * Attached Target property that ties an IActivatable's activation to an element's loaded lifetime.
 * Setting Target registers the element with a LoadedElementPolicy built from the two handlers. The
 * loaded handler calls Activate and keeps the returned IDisposable in the private TargetScope
 * property. The unloaded handler disposes that scope and clears it. The change callback picks
 * attach, detach or reload depending on which of the old and new values is null.
 */
using System;
using System.Windows;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
	public static class AutoActivate
	{
		public static IActivatable GetTarget(DependencyObject d)
		{
			return (IActivatable)d.GetValue(TargetProperty);
		}

		public static void SetTarget(DependencyObject d, IActivatable value)
		{
			d.SetValue(TargetProperty, value);
		}

		public static readonly DependencyProperty TargetProperty = DependencyPropertyUtility.RegisterAttached<IActivatable, DependencyObject>(typeof(AutoActivate), "Target", null, AutoActivate_TargetChanged);
		private static readonly DependencyProperty TargetScopeProperty = DependencyPropertyUtility.RegisterAttached<IDisposable, DependencyObject>(typeof(AutoActivate), "TargetScope", null);
		
		private static void AutoActivateElement_Loaded(DependencyObject d)
		{
			IActivatable target = GetTarget(d);
			if (target != null)
			{
				IDisposable activationScope = target.Activate();
				// The unloaded handler disposes whatever is stored here, so Activate must return a
				// scope rather than null.
				Verify.IsNotNull(activationScope);
				d.SetValue(TargetScopeProperty, activationScope);
			}
		}

		private static void AutoActivateElement_Unloaded(DependencyObject d)
		{
			IDisposable activationScope = (IDisposable)d.GetValue(TargetScopeProperty);
			if (activationScope != null)
				activationScope.Dispose();
			d.ClearValue(TargetScopeProperty); // since we already disposed it, don't keep a lingering reference.
		}

		private static readonly LoadedElementPolicy<DependencyObject> AutoActivateLoadedElementPolicy = new LoadedElementPolicy<DependencyObject>(AutoActivateElement_Loaded, AutoActivateElement_Unloaded);
		private static readonly Logger Log = LogManager.GetLogger("AutoActivate");

		private static void AutoActivate_TargetChanged(DependencyObject d, IActivatable objOld, IActivatable objNew)
		{
			Log.Debug("AutoActivate_TargetChanged from '{0}' to '{1}' for {2}", ToString(objOld), ToString(objNew), d.GetAncestryAsString());
			// A null old value means this is the first target, so the element is attached. A null
			// new value means the target was removed, so it is detached. Otherwise one target
			// replaces another and the element is reloaded.
			if (objOld == null)
				AutoActivateLoadedElementPolicy.Attach(d);
			else if (objNew == null)
				AutoActivateLoadedElementPolicy.Detach(d);
			else
				AutoActivateLoadedElementPolicy.Reload(d);
		}

		/// <summary>
		/// Null values are logged as "(null)" instead of throwing on obj.ToString().
		/// </summary>
		private static string ToString(object obj)
		{
			return obj == null ? "(null)" : obj.ToString();
		}
	}
}
