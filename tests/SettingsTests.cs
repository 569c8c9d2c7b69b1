/*
 * Tests the settings tab. The SMS switch survives a reset of the stored defaults, the About screen
 * opens a mail composer, and call forwarding builds its SMS from the stored login and redirect
 * number.
 */
using MonoTouch.Foundation;
using Xunit;

namespace CalreVik.Tests
{
	// The settings screen, About developers and call forwarding.
	public class SettingsTests
	{
		[Fact]
		public void TheSmsSwitchIsStoredAcrossARestart()
		{
			FrogGlobals.UseOnlySms = false;
			Assert.Contains("Заменить интернет на Sms | on", App.Do("tab 3", "tap Заменить интернет на Sms"));

			NSUserDefaults.ResetStandardUserDefaults();
			UserSettings.Load();

			Assert.True(FrogGlobals.UseOnlySms);
			// Turned back off so later tests do not start in SMS mode.
			FrogGlobals.UseOnlySms = false;
		}

		[Fact]
		public void AboutMailOpensAComposerThatSendFinishes()
		{
			App.Do("tab 3", "tap О разработчиках");
			Assert.Contains("mail to support@callservice.example", App.Do("tap mailBtn"));
			Assert.Contains("AboutDevelopersViewController", App.Do("send"));
			App.Do("back");
		}

		[Fact]
		public void ForwardingSendsTheForwardingSmsAndTheSameNumberAgainOpensHelp()
		{
			// Without a login the activation SMS goes to the fixed number when none is stored.
			DB.SaveLogin("", "");
			DB.SaveSID("");
			App.Do("tab 3", "tap Настройки редиректа", "type toNumberTbx +7 (900) 111-22-33");
			Assert.Matches(@"SMS to \+70000000000: \S+T\d{8} \(send / cancel\)", App.Do("tap doneBtn"));
			App.Do("cancel");

			DB.SaveLogin("a1b2", "secret");
			// An empty redirect number makes the next done send the activation SMS rather than
			// open help.
			DB.SaveRedirectNumber("a1b2", "secret", "");
			// The typed number appears as digits only, 79001112233.
			Assert.Contains("SMS to +70000000000: m-12 secret 79001112233 (send / cancel)", App.Do("tap doneBtn"));
			App.Do("send");
			App.Until(() => DB.ReadRedirectNumber() != "");
			Assert.Equal("+7 (900) 111-22-33", DB.ReadRedirectNumber());

			// Now that the stored number equals the typed one, done opens the instructions.
			Assert.Contains("thirdImg: InstructionsView images/instructions_Firstlly.png", App.Do("tap doneBtn"));
			App.Do("back", "back");
		}
	}
}
