/*
 * Starts and stops ETW sampling from a WPF window by running xperf.exe. The Start button launches
 * a kernel profiling session, then two CLR sessions that write to clr.etl and clr_rundown.etl in
 * the log folder. Every xperf call waits for the process to exit, and its exit code decides
 * whether the step succeeded. IsProfiling records whether all sessions are running and gates both
 * starting and stopping. StopSampling runs from the Stop button and when the window closes, writes
 * the stopped sessions to Lorvinix.sample.etl and deletes the two CLR files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Sytato.DigitalLibrary;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace FenteRo
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // These paths stay fixed for the window's life: OnStartClicked writes CLR session data
            // to them, and both stop paths delete them.
            m_clrFile = PathUtility.Combine(CommonPaths.LogFolderPath, "clr.etl");
            m_clrRundownFile = PathUtility.Combine(CommonPaths.LogFolderPath, "clr_rundown.etl");
        }

        /// <summary>
        /// Becomes true only after every xperf start command succeeds, and becomes false again only
        /// when the final stop command exits with code 0.
        /// </summary>
        public static DependencyProperty IsProfilingProperty = DependencyPropertyUtility.Register<bool, MainWindow>("IsProfiling", false);

        public bool IsProfiling
        {
            get { return (bool) GetValue(IsProfilingProperty); }
            set { SetValue(IsProfilingProperty, value); }
        }

        /// <summary>
        /// Runs the executable with the runas verb and blocks the UI thread until it exits. Returns
        /// true only for exit code 0. Returns false if no process object comes back or if the
        /// launch throws, and a throw also shows a message box, so callers only decide what to do
        /// next.
        /// </summary>
        private bool RunCommand(string executable, string arguments)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo
                {
                    FileName = executable,
                    Arguments = arguments,
                    Verb = "runas"
                };
                using (Process process = Process.Start(info))
                {
                    if (process != null)
                    {
                        process.WaitForExit();
                        return process.ExitCode == 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringUtility.FormatInvariant("Unable to launch executable '{0}'.", executable), ex.Message);
            }
            return false;
        }

        private void OnStartClicked(object sender, RoutedEventArgs args)
        {
            // A second click while sampling would start duplicate sessions, so it is ignored.
            if (IsProfiling)
                return;

            if (!RunCommand("xperf.exe", "-on Base -stackwalk Profile"))
            {
                // This fails sometimes. Attempt to clear existing sessions and start sampling
                // again. If that fails, show an error.
                string tempPath = StringUtility.FormatInvariant("{0}.tmp", m_clrFile);
                // The result is ignored. This only tries to stop sessions left running, and their
                // output goes to a temporary file that is deleted below.
                RunCommand("xperf.exe", StringUtility.FormatInvariant("-stop ClrSession ClrRundownSession -stop -d \"{0}\"", tempPath));

                if (!RunCommand("xperf.exe", "-on Base -stackwalk Profile"))
                {
                    MessageBox.Show("Unable to start sampling. Please ensure that you do not have other tools running that capture sampling (ETW) data (e.g. Process Explorer, Resource Monitor, Process Hacker, etc.).");
                    return;
                }

                try
                {
                    // Reached only when the retry succeeded. A failed delete is reported but does
                    // not stop the start from continuing.
                    File.Delete(tempPath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to remove temporary ETL sampling log file.", ex.Message);
                }
            }

            // Start up ETW sampling .NET events.
            if (!RunCommand("xperf.exe", StringUtility.FormatInvariant("-start ClrSession -on e13c0d23-ccbc-4e12-931b-d9cc2eee27e4:0x98:5 -f \"{0}\"", m_clrFile)))
            {
                // Stops everything started so far. IsProfiling stays false, so the next Start
                // click begins again from the kernel session.
                StopPartialSessions();
                return;
            }

            // The rundown session writes to its own file so it does not mix with the main CLR
            // trace; if it fails, the sessions already started are stopped and IsProfiling stays false.
            if (!RunCommand("xperf.exe", StringUtility.FormatInvariant("-start ClrRundownSession -on e13c0d23-ccbc-4e12-931b-d9cc2eee27e4:0x118:5+a669021c-c450-4609-a035-5af59af4df18:0x118:5 -f \"{0}\"", m_clrRundownFile)))
            {
                StopPartialSessions();
                return;
            }

            IsProfiling = true;
        }

        /// <summary>
        /// Tears down a half-started run: stops the CLR sessions and the kernel session into a
        /// temporary file, then deletes that file and both CLR files. All three deletes share one
        /// try block, so if an earlier delete throws, the later ones are skipped.
        /// </summary>
        private void StopPartialSessions()
        {
            string tempPath = StringUtility.FormatInvariant("{0}.tmp", m_clrFile);
            RunCommand("xperf.exe", StringUtility.FormatInvariant("-stop ClrSession ClrRundownSession -stop -d \"{0}\"", tempPath));
            try
            {
                File.Delete(tempPath);
                File.Delete(m_clrFile);
                File.Delete(m_clrRundownFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to remove temporary ETL sampling log file.", ex.Message);
            }
        }

        private void OnStopClicked(object sender, RoutedEventArgs args)
        {
            StopSampling();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Without this, closing the window while sampling would leave the xperf sessions
            // running.
            StopSampling();
            base.OnClosed(e);
        }

        private void StopSampling()
        {
            // There is nothing to stop unless a full start succeeded.
            if (!IsProfiling)
                return;

            try
            {
                // Unlike the temporary output in the other stop commands, this file is kept as the
                // result of the run.
                string samplingFilePath = PathUtility.Combine(CommonPaths.LogFolderPath, "Lorvinix.sample.etl");
                string arguments = StringUtility.FormatInvariant("-stop ClrSession ClrRundownSession -stop -d \"{0}\"", samplingFilePath);

                ProcessStartInfo info = new ProcessStartInfo
                {
                    FileName = "xperf.exe",
                    Arguments = arguments,
                    Verb = "runas"
                };
                using (Process process = Process.Start(info))
                {
                    if (process != null)
                    {
                        process.WaitForExit();
                        // On a non-zero exit IsProfiling stays true, so Stop can be tried again.
                        if (process.ExitCode == 0)
                            IsProfiling = false;
                        else
                            MessageBox.Show(StringUtility.FormatInvariant("Sampling program xperf failed to stop sampling, exiting with code: {0}. (Command that was run was \"xperf {1}\")", process.ExitCode, arguments));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to launch sampling program xperf.exe to stop sampling.", ex.Message);
            }

            try
            {
                // This runs whether or not the stop succeeded, because any failure above is caught
                // before this point.
                File.Delete(m_clrFile);
                File.Delete(m_clrRundownFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to remove unneeded ETL sampling log files.", ex.Message);
            }
        }

        private readonly string m_clrFile;
        private readonly string m_clrRundownFile;
    }
}
