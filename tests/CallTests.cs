/*
 * These tests drive the dial pad through the device console against the in-memory service. They
 * check typed digits, held delete, balance deductions, the low-balance dialog and shop, and
 * sending the call as an SMS. UserSettings and FrogGlobals are shared statics, so each test sets
 * the values it relies on.
 */
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using Xunit;

namespace CalreVik.Tests
{
	// The dial pad places a call over the service, or as an SMS.
	public class CallTests
	{
		/// <summary>
		/// Each read brings tab 0 to the front before taking the field from the dial pad's outlets.
		/// </summary>
		static UITextField Field
		{
			get { return (UITextField)App.Show<DialPadViewController>(0).Outlets["PhoneTfx"]; }
		}

		/// <summary>
		/// Clearing CurrentBalance first lets a caller use App.Until to wait for the balance the
		/// service sends back.
		/// </summary>
		static void Dial(string login, string number)
		{
			UserSettings.Login = login;
			UserSettings.CurrentBalance = "";
			App.Do("tab 0");
			Field.Text = number;
			App.Do("tap CallBtn");
		}

		[Fact]
		public void KeysTypeTheirTitlesAndTheCallKeyCallsThroughTheService()
		{
			FrogGlobals.UseOnlySms = false;
			UserSettings.Login = "dial";
			App.Do("tab 0");
			Field.Text = "";
			// The taps give "125". Holding DeleteBtn for 1.5 seconds removes one digit, leaving
			// "12", and SixBtn then makes "126".
			App.Do("tap OneBtn", "tap TwoBtn", "tap FiveBtn", "hold DeleteBtn 1.5", "tap SixBtn");
			Assert.Equal("126", Field.Text);

			UserSettings.CurrentBalance = "";
			App.Do("tap CallBtn");
			App.Until(() => UserSettings.CurrentBalance == "20");

			// The service starts a login at 30 and charges 10 per call, so one call leaves 20.
			Assert.Equal(20, TestServer.Service.Balance("dial"));
			Assert.Equal("20", UserSettings.CurrentBalance);
			Assert.Equal("126", FrogGlobals.lastCalledNum);
			Assert.Equal("126", new XmlHelper().list[0].LastCalledPhone);
		}

		[Fact]
		public void HeldDeleteStopsWhenLiftedOutsideAndAnEarlierTimerStopsItself()
		{
			var delete = (UIButton)App.Show<DialPadViewController>(0).Outlets["DeleteBtn"];
			Field.Text = "12345";
			delete.PressDown();
			NSRunLoop.Advance(1.5);
			delete.PressUpOutside();
			NSRunLoop.Advance(2);
			// Only one digit may go: after the lift outside, two more seconds must delete nothing.
			Assert.Equal("1234", Field.Text);

			// Two presses down, one lift: the first timer empties the field, then stops itself.
			Field.Text = "12";
			delete.PressDown();
			delete.PressDown();
			NSRunLoop.Advance(1.5);
			delete.PressUp();
			NSRunLoop.Advance(1);
			Field.Text = "5";
			NSRunLoop.Advance(2);
			Assert.Equal("5", Field.Text);
		}

		[Fact]
		public void AnEmptyNumberPlacesNoCall()
		{
			int count = FrogGlobals.CountPressingButton;
			Dial("empty", "");
			Assert.Equal(count, FrogGlobals.CountPressingButton);
			Assert.Equal(30, TestServer.Service.Balance("empty"));
		}

		[Fact]
		public void TooLittleMoneyShowsTheDialogWhosePayButtonOpensTheShop()
		{
			FrogGlobals.UseOnlySms = false;
			// The balance goes 30 to 20, 10 and 0 for i = 0, 1, 2. At i = 3 the service answers
			// nomoney, and the i == 3 term ends the wait at once.
			for (int i = 0; i < 4; i++)
			{
				Dial("poor", "555");
				App.Until(() => UserSettings.CurrentBalance == (20 - 10 * i).ToString() || i == 3);
			}
			App.Until(() => App.Do("screen").Contains("Недостаточно монет"));
			Assert.Contains("Недостаточно монет", App.Do("screen"));

			App.Do("tap К оплате");
			App.Until(() => Settings.CurrentPurchases.Count > 0);
			string shop = App.Do("screen");

			Assert.Contains("Магазин", shop);
			Assert.Contains("300 монет", shop);
			App.Do("tap Cancel", "back");

			// The balance runs out again: the dialog shows again.
			Dial("poor", "555");
			App.Until(() => App.Do("screen").Contains("Недостаточно монет"));
			Assert.Contains("Недостаточно монет", App.Do("screen"));
			App.Do("tap Отмена");
		}

		[Fact]
		public void WithTheSmsSwitchOnTheCallGoesAsAnSms()
		{
			FrogGlobals.UseOnlySms = true;
			try
			{
				Dial("sms", "777");
				Assert.Contains("SMS to +70000000000: 777", App.Do("screen"));
				Assert.Equal(30, TestServer.Service.Balance("sms"));
			}
			finally
			{
				App.Do("cancel");
				FrogGlobals.UseOnlySms = false;
			}
		}
	}
}
