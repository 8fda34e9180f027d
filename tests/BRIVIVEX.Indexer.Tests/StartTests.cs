using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace BRIVIVEX.Indexer.Tests
{
	// The program started as the README starts it (mono BRIVIVEX.Indexer.exe /user:… /lang:en), with its own
	// home folder (data folder, log, Mono registry) and logging switched on.
	public class StartTests
	{
		[Fact]
		public void IndexesForAFreshUserAndQuits()
		{
			string home = CreateHome();
			string userId = "u1-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var statuses = new List<Tuple<IndexerStatus, int>>();
			using (var eventStatus = IndexerProcess.CreateCheckStatusEvent(userId))
			using (var memoryStatus = IndexerProcess.CreateStatusMemory(userId))
			{
				eventStatus.EventRaised += (s, e) =>
				{
					using (memoryStatus.Lock())
					{
						byte[] bytes = memoryStatus.GetBytes();
						lock (statuses)
							statuses.Add(Tuple.Create((IndexerStatus) BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4)));
					}
				};

				string runOnce = null;
				using (Process process = StartIndexer(home, "/user:" + userId + " /lang:en"))
				{
					while (!process.WaitForExit(10))
						runOnce = runOnce ?? ReadRunOnce(home, userId);
					Assert.Equal(0, process.ExitCode);

					Assert.Contains("/user:" + userId + " /lang:en", runOnce);
					Assert.Null(ReadRunOnce(home, userId));
					// The message loop's end logs "Application done."; the program is disposed after it (status NotRunning).
					string[] log = ReadLog(home);
					int nDone = Array.FindIndex(log, line => line.EndsWith("Application done."));
					Assert.True(nDone > 0);
					Assert.True(Array.FindIndex(log, line => line.EndsWith("Indexer status: NotRunning.")) > nDone);
					Assert.Contains(log, line => line.Contains("Loading icon Lorvinix.ico"));

					Thread.Sleep(500);
					lock (statuses)
					{
						Assert.Equal(IndexerStatus.Initializing, statuses[0].Item1);
						Assert.Equal(IndexerStatus.NotRunning, statuses[statuses.Count - 1].Item1);
						Assert.All(statuses, status => Assert.Equal(process.Id, status.Item2));
					}
				}
			}
		}

		// Started paused (/commands:6) the indexer waits before its first index; killed there,
		// its RunOnce value stays for the next logon, without the commands.
		[Fact]
		public void RunOnceSurvivesAKilledRun()
		{
			string home = CreateHome();
			string userId = "u2-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (Process process = StartIndexer(home, "/user:" + userId + " /commands:6"))
			{
				string runOnce = null;
				for (int i = 0; i < 600 && runOnce == null && !process.HasExited; i++)
				{
					Thread.Sleep(100);
					runOnce = ReadRunOnce(home, userId);
				}
				Assert.False(process.HasExited);
				Thread.Sleep(1000);
				process.Kill();
				process.WaitForExit();

				Assert.EndsWith("\" /user:" + userId, ReadRunOnce(home, userId));
				Assert.Contains(ReadLog(home), line => line.Contains("Loading icon LorvinixPaused.ico"));
			}
		}

		// Another program pauses, resumes and stops the indexer running in its own process through IndexerProcess,
		// reading what it publishes: its status (with its process ID) and the time left before a pause ends.
		[Fact]
		public void PausedResumedAndStoppedFromAnotherProcess()
		{
			string home = CreateHome();
			string userId = "u3-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var user = new Sytato.DigitalLibrary.User(null, new Sytato.DigitalLibrary.UserData(Path.Combine(home, "caller", "Users"), userId));
			using (var services = new Sytato.DigitalLibrary.Utility.DigitalLibraryServices(user))
			using (var memoryStatus = IndexerProcess.CreateStatusMemory(userId))
			using (var memoryResumeIn = IndexerProcess.CreateResumeInMemory(userId))
			{
				Func<int, int> status = nOffset => { byte[] bytes = memoryStatus.GetBytes(); return bytes.Length < 8 ? 0 : BitConverter.ToInt32(bytes, nOffset); };
				Func<long> resumeInTicks = () => { byte[] bytes = memoryResumeIn.GetBytes(); return bytes.Length < 8 ? 0 : BitConverter.ToInt64(bytes, 0); };

				// Paused while it starts, then stopped: without the stop it would wait an hour.
				using (Process process = StartIndexer(home, "/user:" + userId + " /lang:en"))
				{
					try
					{
						Assert.True(InProcessTests.WaitFor(() => status(4) == process.Id, 60));
						IndexerProcess.PauseIndexingForUser(user, services);
						Assert.True(InProcessTests.WaitFor(() => resumeInTicks() > 0, 30));
						IAsyncResult stop = IndexerProcess.BeginStopForUser(user, null, null);
						Assert.True(process.WaitForExit(30000));
						Assert.True(stop.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)));
						Assert.Equal(IndexerStatus.NotRunning, (IndexerStatus) status(0));
					}
					finally
					{
						if (!process.HasExited)
							process.Kill();
					}
				}

				// Started paused (/commands:6), resumed: it indexes and exits on its own, and no second indexer is started.
				using (Process process = StartIndexer(home, "/user:" + userId + " /lang:en /commands:6"))
				{
					try
					{
						Assert.True(InProcessTests.WaitFor(() => status(4) == process.Id && status(0) == (int) IndexerStatus.PreparingLibrary, 60));
						IndexerProcess.ResumeIndexingForUser(user, services);
						Assert.True(InProcessTests.WaitFor(() => resumeInTicks() == 0, 30));
						Assert.True(process.WaitForExit(60000));
						Assert.Equal(0, process.ExitCode);
						Assert.Equal(IndexerStatus.NotRunning, (IndexerStatus) status(0));
						Assert.Equal(process.Id, status(4));
					}
					finally
					{
						if (!process.HasExited)
							process.Kill();
					}
				}
			}
		}

		static string[] ReadLog(string home)
		{
			return File.ReadAllLines(Path.Combine(home, ".local/share/Lorvinix/Logs/BRIVIVEX.Indexer.log"));
		}

		internal static string CreateHome()
		{
			string home = Path.Combine(Path.GetTempPath(), "indexer-home-" + Guid.NewGuid().ToString("N"));
			string logging = Path.Combine(home, ".mono/registry/CurrentUser/software/lorvinix4/logging");
			Directory.CreateDirectory(logging);
			File.WriteAllText(Path.Combine(logging, "values.xml"), "<values>\n<value name=\"Enabled\" type=\"int\">1</value>\n</values>\n");
			return home;
		}

		internal static Process StartIndexer(string home, string arguments)
		{
			XDisplay.Hold();
			var startInfo = new ProcessStartInfo("mono", "\"" + typeof(IndexerProcess).Assembly.Location + "\" " + arguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			startInfo.EnvironmentVariables["HOME"] = home;
			startInfo.EnvironmentVariables.Remove("XDG_DATA_HOME");
			startInfo.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
			Process process = Process.Start(startInfo);
			process.OutputDataReceived += (s, e) => { };
			process.ErrorDataReceived += (s, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			return process;
		}

		// The RunOnce value as Mono's registry keeps it (a file under the home folder), or null.
		internal static string ReadRunOnce(string home, string userId)
		{
			string path = Path.Combine(home, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/runonce/values.xml");
			try
			{
				var document = new System.Xml.XmlDocument();
				document.Load(path);
				var value = document.SelectSingleNode("/values/value[@name='BRIVIVEX.Indexer:" + userId + "']");
				return value == null ? null : value.InnerText;
			}
			catch (IOException)
			{
				return null;
			}
			catch (System.Xml.XmlException)
			{
				return null;
			}
		}
	}
}
