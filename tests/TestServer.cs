using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalreVik.Server;

namespace CalreVik.Tests
{
	// The service stand-in on a free port of this machine; CALREVIK_SERVER points the app at it.
	static class TestServer
	{
		public static string Start(Service service)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string prefix = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			new Thread(() => Program.Serve(listener, service)) { IsBackground = true }.Start();
			return prefix;
		}

		public static readonly Service Service = new Service(false);
		public static readonly string Url = Start(Service);

		// Sends the app's requests to url for as long as the returned scope lives.
		public static IDisposable Use(string url)
		{
			var launched = App.Tab; // the launch points the app at Url
			Environment.SetEnvironmentVariable("CALREVIK_SERVER", url);
			return new Scope();
		}

		class Scope : IDisposable
		{
			public void Dispose() { Environment.SetEnvironmentVariable("CALREVIK_SERVER", Url); }
		}
	}
}
