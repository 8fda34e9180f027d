#region Using Directives

using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Threading;

#endregion

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// Manages global hot keys for our application.
	/// </summary>
	public sealed class GlobalHotKeys : IDisposable
	{
		#region Fields

		private GlobalHotKeysForm m_form;
		#endregion

		#region Construction / Disposal

		/// <summary>
		/// Constructor
		/// </summary>
		public GlobalHotKeys()
		{
			using (var resetEvent = new ManualResetEvent(false))
			{
				// We MUST run on a background thread so that
				// Application.Run won't die in a plugin case
				var formThread = new Thread(GlobalHotKeysThread)
				{
					IsBackground = true,
					Name = "GlobalHotKeys"
				};
				// The constructor blocks until the thread has assigned m_form, so the methods
				// below never see it unset before creation.
				formThread.Start(resetEvent);

				// Must wait for the form to be created (the constructor to be
				// called by the thread started above)
				resetEvent.WaitOne();
			}
		}

		#endregion

		#region Method
		public bool AddHotKey(GlobalHotKeyModifiers modifiers, System.Windows.Forms.Keys vk, Action fnAction)
		{
			if (m_form == null)
				throw new ObjectDisposedException("GlobalHotKeys");
			bool bResult = false;
			// The form's dictionary is touched only on its own thread, so the work is invoked
			// there and the result brought back.
			Invoke(() => bResult = m_form.AddHotKey(modifiers, vk, fnAction));
			return bResult;
		}

		public void ClearHotKeys()
		{
			if (m_form == null)
				throw new ObjectDisposedException("GlobalHotKeys");
			Invoke(m_form.ClearHotKeys);
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Release resources
		/// </summary>
		public void Dispose()
		{
			if (m_form != null)
			{
				// Close the hidden form
				if (!m_form.IsDisposed && m_form.IsHandleCreated)
				{
					try
					{
						// Closing the form ends its message loop and unregisters all its keys
						// through OnClosed.
						Invoke(m_form.Close);
					}
					catch (InvalidOperationException)
					{
						// The Invoke can fail if no message loop is running
					}
				}
				m_form = null;
			}
		}

		#endregion

		#region Thread Code

		private void GlobalHotKeysThread(object obj)
		{
			var resetEvent = (ManualResetEvent)obj;

			// Don't construct the object until we're on this thread
			m_form = new GlobalHotKeysForm();

			// Notify the other thread that everything is in place
			resetEvent.Set();

			// The loop has no main form, so it runs until Application.ExitThread is called on this
			// thread.
			System.Windows.Forms.Application.Run();
		}

		#endregion

		#region Invoke Methods

		private void Invoke(Action fn)
		{
			m_form.Invoke(fn);
		}
		#endregion

		private sealed class GlobalHotKeysForm : Form
		{
			#region Constants

			private const int WM_HOTKEY = 0x0312;
			/// <summary>
			/// Ids rise from this value and are reset to it by ClearHotKeys, so each id is unique
			/// only until the next clear.
			/// </summary>
			private const int c_nFirstHotKeyId = 0x65;

			#endregion

			#region Fields

			private readonly IntPtr m_hwnd;
			private int m_nNextHotKeyId;
			private readonly Dictionary<int, Action> m_dictIdToAction;

			#endregion

			#region Constructor

			public GlobalHotKeysForm()
			{
				new UIPermission(UIPermissionWindow.AllWindows).Demand();
				m_nNextHotKeyId = c_nFirstHotKeyId;
				m_dictIdToAction = new Dictionary<int, Action>();

				// Hidden form
				this.Enabled = false;
				// Reading Handle forces the window to be created on this thread, so registrations
				// and WM_HOTKEY messages belong to it.
				m_hwnd = Handle;
			}

			#endregion

			#region Methods

			internal bool AddHotKey(GlobalHotKeyModifiers fsModifiers, System.Windows.Forms.Keys vk, Action fnAction)
			{
				int nId = GetNextHotKeyId();
				// Registration fails when the key combination is already taken, system-wide; no
				// action is stored then, and the used id is skipped.
				if (!UnsafeNativeMethods.RegisterHotKey(m_hwnd, nId, fsModifiers, vk))
					return false;

				m_dictIdToAction[nId] = fnAction;
				return true;
			}

			internal void ClearHotKeys()
			{
				foreach (int nId in m_dictIdToAction.Keys)
					UnsafeNativeMethods.UnregisterHotKey(m_hwnd, nId);
				m_dictIdToAction.Clear();
				m_nNextHotKeyId = c_nFirstHotKeyId;
			}

			#endregion

			#region Overrides

			protected override void WndProc(ref Message m)
			{
				if (m.Msg == WM_HOTKEY)
				{
					// The hot key id comes in WParam; an unknown id goes to default handling.
					int nId = (int)m.WParam;
					Action fnAction;
					if (m_dictIdToAction.TryGetValue(nId, out fnAction))
					{
						fnAction.Invoke();
						return;
					}
				}
				base.WndProc(ref m);
			}

			protected override void OnClosed(EventArgs e)
			{
				ClearHotKeys();
				base.OnClosed(e);
				// Ends the message loop started on this thread, letting the background thread
				// finish.
				System.Windows.Forms.Application.ExitThread();
			}

			#endregion

			#region Helper Methods

			private int GetNextHotKeyId()
			{
				return m_nNextHotKeyId++;
			}

			#endregion
		}
	}
}
