/*
 * Launches the app and checks that it has five tabs and that each tab's controller has its nib
 * outlets wired, reading a button title, the tables and the settings screen text.
 */
using MonoTouch.UIKit;
using Xunit;

namespace CalreVik.Tests
{
	public class StartTests
	{
		[Fact]
		public void EachTabShowsItsScreenWithTheViewsOfItsNib()
		{
			Assert.Equal(5, App.Tab.ViewControllers.Length);
			Assert.Equal("7", ((UIButton)App.Show<DialPadViewController>(0).Outlets["SevenBtn"]).Title(UIControlState.Normal));
			Assert.IsType<UITableView>(App.Show<AdressBookViewController>(1).Outlets["contactsTable"]);
			Assert.IsType<UITableView>(App.Show<JournalViewController>(2).Outlets["journalTable"]);
			Assert.Contains("Заменить интернет на Sms", App.Do("tab 3"));
			Assert.IsType<UIButton>(App.Show<SmsActivationController>(4).Outlets["doneBtn"]);
		}
	}
}
