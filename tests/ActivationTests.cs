using System.Linq;
using System.Text.RegularExpressions;
using CalreVik.Server;
using MonoTouch.UIKit;
using Xunit;

namespace CalreVik.Tests
{
	// The activation SMS, then the SID from the service.
	public class ActivationTests
	{
		// A fresh activation screen in tab 4, its request SMS sent.
		static SmsActivationController RequestSms()
		{
			var vc = new SmsActivationController(App.Tab);
			var tabs = App.Tab.ViewControllers.ToArray();
			tabs[4] = new UINavigationController(vc);
			App.Tab.ViewControllers = tabs;
			Assert.Contains("SMS to 5550001234", App.Do("tab 4", "tap sendSmsRequestBtn"));
			App.Do("send");
			return vc;
		}

		[Fact]
		public void AReceivedSidIsStoredAndUnlocksDone()
		{
			var vc = RequestSms();
			var done = (UIButton)vc.Outlets["doneBtn"];
			App.Until(() => done.Enabled);

			Assert.True(done.Enabled);
			Assert.NotEqual("", UserSettings.SID);
			Assert.Equal(UserSettings.SID, DB.ReadSID());
			Assert.Equal(UIDevice.CurrentDevice.UniqueIdentifier, DB.ReadLogin());
		}

		[Fact]
		public void AnEmptySidShowsTheErrorAndKeepsDoneDisabled()
		{
			using (TestServer.Use(TestServer.Start(new Service(true))))
			{
				var vc = RequestSms();
				App.Until(() => App.Do("screen").Contains("Код активации не получен"));
				Assert.Contains("Код активации не получен", App.Do("screen"));
				Assert.False(((UIButton)vc.Outlets["doneBtn"]).Enabled);
				App.Do("tap OK");

				// A second press shows one alert, not one more for the earlier press.
				App.Do("tap sendSmsRequestBtn", "send");
				App.Until(() => App.Do("screen").Contains("Код активации не получен"));
				Assert.Single(Regex.Matches(App.Do("screen"), "Код активации не получен"));
				App.Do("tap OK");
			}
		}
	}
}
