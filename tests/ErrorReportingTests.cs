/*
 * Tests the error reporter. Storage keeps unsent reports in memory, and InitAsTheApp starts
 * ErrorHandler with a given storage and server. The tests read uploaded reports from the server by
 * the index counted before acting, and pick their fields by number.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Calvalin.Common;
using CalreVik.Server;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using Xunit;

namespace CalreVik.Tests
{
	// The error reporter.
	public class ErrorReportingTests
	{
		// A storage the test can look into.
		class Storage : IDeviceStorage
		{
			public readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();
			/// <summary>
			/// A null value removes the key, so sending a saved report leaves Values empty.
			/// </summary>
			public void Save(string value, string key) { if (value == null) Values.TryRemove(key, out value); else Values[key] = value; }
			public string Load(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		}

		static void InitAsTheApp(IDeviceStorage storage, string server)
		{
			ErrorHandler.Init("CalreVik", "1.0", new IosDeviceInfo(), new IosLog(), storage, server);
		}

		[Fact]
		public void DeviceStorageKeepsAReportAcrossARestart()
		{
			new IosDeviceStorage().Save("report", "unsent");
			// Resetting the standard defaults makes the next Load read what was persisted, as
			// after a restart.
			NSUserDefaults.ResetStandardUserDefaults();
			Assert.Equal("report", new IosDeviceStorage().Load("unsent"));
			Assert.Null(new IosDeviceStorage().Load("other"));
		}

		[Fact]
		public void HandleUploadsTheReportWithItsFields()
		{
			// Reading App.Tab launches the app, and the launch points it at the test server.
			var launched = App.Tab;
			int before = TestServer.Service.ErrorReports.Count;
			Exception thrown;
			// Throwing and catching gives the exception a stack trace, which names this test in
			// field 5.
			try { throw new InvalidOperationException("broken"); } catch (Exception e) { thrown = e; }

			ErrorHandler.Handle(thrown, false);

			byte[] report = TestServer.Service.ErrorReports[before];
			Assert.Equal("CalreVik", Service.ReportField(report, 1));
			Assert.Equal("1.0", Service.ReportField(report, 2));
			Assert.Equal(UIDevice.CurrentDevice.Model, Service.ReportField(report, 3));
			Assert.Contains(nameof(HandleUploadsTheReportWithItsFields), Service.ReportField(report, 5));
			Assert.Equal("InvalidOperationException", Service.ReportField(report, 6));
		}

		[Fact]
		public void ARequestFailureOfflineIsSavedAndSentAtTheNextInit()
		{
			var launched = App.Tab;
			var storage = new Storage();
			const string offline = "http://localhost:1/";
			try
			{
				InitAsTheApp(storage, offline);
				using (TestServer.Use(offline))
				{
					HttpRequestSender.GetPurchases();
					// The request cannot reach the offline address, so the app shows its
					// no-connection alert and keeps the failure in storage.
					App.Until(() => App.Do("screen").Contains("Нет соединения с сервером"));
					App.Do("tap OK");
				}
				Assert.Single(storage.Values);
				int before = TestServer.Service.ErrorReports.Count;

				// Reinitializing with a reachable server sends the saved report and removes it
				// from storage.
				InitAsTheApp(storage, TestServer.Url);
				App.Until(() => storage.Values.IsEmpty);

				Assert.Empty(storage.Values);
				Assert.Equal("WebException", Service.ReportField(TestServer.Service.ErrorReports[before], 6));
			}
			finally
			{
				// Restores the app's own storage and the test server for the tests that follow.
				InitAsTheApp(new IosDeviceStorage(), TestServer.Url);
			}
		}

		[Fact]
		public void TheReportIsWrittenInTheProtocolBuffersWireFormat()
		{
			var request = new ErrorRequest();
			request.AppName = "A";
			request.Name = "E";
			// CreateDate is written as milliseconds since 1970, here 300. Its varint is 0xAC 0x02:
			// the low seven bits, 44, with the continuation bit set, then 2.
			request.CreateDate = new DateTime(1970, 1, 1, 0, 0, 0, 300, DateTimeKind.Utc);

			// field 1 "A", field 6 "E", the unset strings left out, field 7 the varint 300
			Assert.Equal(new byte[] { 0x0A, 1, (byte)'A', 0x32, 1, (byte)'E', 0x38, 0xAC, 0x02 }, request.ToByteArray());
		}
	}
}
