using System.Text.RegularExpressions;
using Xunit;

namespace CalreVik.Tests
{
	// The recent calls, and a row tap that calls again.
	public class JournalTests
	{
		[Fact]
		public void PlacedCallsShowAsRowsAndARowTapCallsAgain()
		{
			FrogGlobals.UseOnlySms = false;
			UserSettings.Login = "journal";
			// Before any call the last row has no number: its tap places no call and the journal still shows.
			FrogGlobals.lastCalledNum = "";
			int last = Regex.Matches(App.Do("tab 2"), @"\n    row \d+:").Count - 1;
			App.Do("row 0 " + last, "tab 0");
			Assert.Contains("    row 0:", App.Do("tab 2"));

			foreach (var number in new[] { "4441", "4442" })
				App.Do("tab 0", "type PhoneTfx " + number, "tap CallBtn");

			// The entries closest to the last called number come first, the last called one ends the list.
			string screen = App.Do("tab 2");
			int first = screen.IndexOf("| 4441 |");
			Assert.True(first >= 0 && first < screen.IndexOf("| 4442 |"), screen);

			App.Do("row 0 0");
			Assert.Equal("4441", FrogGlobals.lastCalledNum);
			App.Until(() => TestServer.Service.Balance("journal") == 0);
			Assert.Equal(0, TestServer.Service.Balance("journal"));
		}

		[Fact]
		public void ASavedCallWithoutAContactShowsAndLaterCallsAreStillSaved()
		{
			FrogGlobals.UseOnlySms = false;
			var saved = new XmlHelper();
			saved.list.Add(new JournalPersons(null, "4449"));
			saved.WriteInXml();
			FrogGlobals.lastCalledNum = "4449";
			UserSettings.Login = "nocontact";
			Assert.Contains("4449", App.Do("tab 0", "tab 2"));

			App.Do("tab 0", "type PhoneTfx 4450", "tap CallBtn");
			Assert.Contains(new XmlHelper().list, p => p.LastCalledPhone == "4450");
		}

		[Fact]
		public void GetDistanceCountsSingleCharacterEdits()
		{
			Assert.Equal(0, Levenshtein.GetDistance("+7900", "+7900"));
			Assert.Equal(1, Levenshtein.GetDistance("+7900", "+7901"));
			Assert.Equal(1, Levenshtein.GetDistance("+7900", "7900"));
			Assert.Equal(3, Levenshtein.GetDistance("", "123"));
		}
	}
}
