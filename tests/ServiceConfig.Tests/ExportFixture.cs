using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ServiceConfig.Tests
{
	/// <summary>
	/// Puts the stand-ins of stubs/ in place for the exports, as the start command does: p4.exe
	/// and tar.exe on the PATH, the publishing tool under SCE_ROOT_DIR, and the hub server on this
	/// machine with one page, which SERVICECONFIG_HUB_URL points the program at.
	/// </summary>
	public class ExportFixture : IDisposable
	{
		public const string HubUser = "tester";
		public const string HubPassword = "secret";
		public const int HubPageId = 1234;
		public static string Stubs = FindStubs();
		public string HubFolder = TestProjects.NewFolder();
		private Process _hub;

		public ExportFixture()
		{
			Environment.SetEnvironmentVariable("PATH", Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("SCE_ROOT_DIR", Stubs);
			Environment.SetEnvironmentVariable("P4_STUB_DIR", TestProjects.NewFolder());
			Environment.SetEnvironmentVariable("P4USER", "tester");

			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Python(HubFolder + " --page " + HubPageId).WaitForExit();
			_hub = Python(HubFolder + " " + port + " " + HubUser + " " + HubPassword);
			Environment.SetEnvironmentVariable("SERVICECONFIG_HUB_URL", "http://localhost:" + port + "/");
			for (int i = 0; i < 50 && !Listening(port); i++)
			{
				Thread.Sleep(100);
			}
		}

		private static Process Python(string args)
		{
			return Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Stubs, "hub-server.py") + "\" " + args) { UseShellExecute = false });
		}

		private static bool Listening(int port)
		{
			try
			{
				using (TcpClient client = new TcpClient("localhost", port))
				{
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		private static string FindStubs()
		{
			DirectoryInfo folder = new FileInfo(typeof(ExportFixture).Assembly.Location).Directory;
			while (!File.Exists(Path.Combine(folder.FullName, "stubs", "p4.exe")))
			{
				folder = folder.Parent;
			}
			return Path.Combine(folder.FullName, "stubs");
		}

		public void Dispose()
		{
			_hub.Kill();
		}
	}
}
