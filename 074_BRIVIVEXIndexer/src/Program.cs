/*
 * Runs the indexer inside a Windows Forms application context: Main starts a message loop owned by
 * a Program that builds the indexer from the command-line arguments. Disposing the context
 * disposes the indexer before base cleanup.
 */
using System;
using System.Windows.Forms;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace BRIVIVEX.Indexer
{
	/// <summary>
	/// The main Program class.
	/// </summary>
	sealed class Program : System.Windows.Forms.ApplicationContext
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(String[] args)
		{
			Application.EnableVisualStyles();
			// Both settings must be applied before Application.Run creates any window.
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Program(args));

			Log.Info("Application done.");
		}

		public Program(String[] args)
		{
			m_indexer = new WindowsIndexerProgram(args);
		}

		static readonly Logger Log = LogManager.GetLogger("Program");

		#region Dispose

		WindowsIndexerProgram m_indexer;

		protected override void Dispose(
			Boolean disposing)
		{
			try
			{
				DisposableUtility.Dispose(ref m_indexer);
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#endregion
	}
}
