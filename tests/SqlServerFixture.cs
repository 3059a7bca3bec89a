using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>
/// Builds and starts the SQL Server stand-in (stubs/SqlServer) for the tests that load data,
/// waits for its port, and stops it after them.
/// </summary>
public class SqlServerFixture : IDisposable
{
	private readonly Process server;

	public SqlServerFixture()
	{
		string root = AppDomain.CurrentDomain.BaseDirectory;
		// Climbs up from the test output directory until it finds a folder that holds stubs.
		while (!Directory.Exists(Path.Combine(root, "stubs")))
			root = Path.GetDirectoryName(root);
		string project = Path.Combine(root, "stubs", "SqlServer");
		Process.Start("dotnet", "build -v q --nologo \"" + project + "\"").WaitForExit();
		server = Process.Start("dotnet", "\"" + Path.Combine(project, "bin", "Debug", "net10.0", "SqlServer.dll") + "\"");

		// Polls every 200 ms. After a minute the filter lets the SocketException escape, which
		// fails the fixture.
		for (DateTime until = DateTime.Now.AddMinutes(1); ; Thread.Sleep(200))
		{
			try
			{
				using (new TcpClient("localhost", 1433))
					return;
			}
			catch (SocketException) when (DateTime.Now < until) { }
		}
	}

	public void Dispose()
	{
		server.Kill();
	}
}

[CollectionDefinition("SqlServer")]
public class SqlServerCollection : ICollectionFixture<SqlServerFixture> { }
