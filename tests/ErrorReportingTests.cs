using Calvalin.Common;
using MonoTouch.Foundation;
using Xunit;

namespace CalreVik.Tests
{
	public class ErrorReportingTests
	{
		[Fact]
		public void DeviceStorageKeepsAReportAcrossARestart()
		{
			new IosDeviceStorage().Save("report", "unsent");
			NSUserDefaults.ResetStandardUserDefaults();
			Assert.Equal("report", new IosDeviceStorage().Load("unsent"));
			Assert.Null(new IosDeviceStorage().Load("other"));
		}
	}
}
