using System;
using Sytato.RichText;
using System.Windows;
using System.Windows.Automation.Peers;

using Sytato.Utility;
using Sytato.DigitalLibrary.RichText;

namespace Sytato.DigitalLibrary.Lorvinix
{
	using ClrUtil;
	
	// Simple class that implements the editor callback and caches the sinai output
	internal class SinaiEditorTestWrapper : IDisposable
	{
		readonly SinaiEditorHandle m_npSinaiEditor;
		readonly global::LorvinixDcHandle m_npDC;
		readonly SinaiParentPointer m_npSinaiParent;

		/// <summary>
		/// Runs once, before the first use of this type.
		/// </summary>
		static SinaiEditorTestWrapper()
		{
			// Don't know why this is needed
			LorvinixResourceDriver.Initialize();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposes the parent, then the drawing context, then the editor; each later
				// Dispose still runs if an earlier one throws.
				try
				{
					m_npSinaiParent.Dispose();
				}
				finally
				{
					try
					{
						m_npDC.Dispose();
					}
					finally
					{
						m_npSinaiEditor.Dispose();
					}
				}
			}
		}
	}
}
