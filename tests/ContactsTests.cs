/*
 * Tests the address book tab. ShowContacts writes a contacts file into HOME with two fixed people
 * plus any extra lines, points the app at it through CALREVIK_CONTACTS and returns the screen text
 * of the full list. The tests then tap rows as "row section index" and check
 * FrogGlobals.lastCalledNum, the server balance or the search results.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CalreVik.Tests
{
	// The device's contacts in letter sections, called with a tap.
	public class ContactsTests
	{
		/// <summary>
		/// Each line holds first name, last name and numbers, split by semicolons. Commas separate
		/// several numbers, so Анна gets 222 and 333 and shows a chooser when tapped.
		/// </summary>
		static string ShowContacts(params string[] more)
		{
			string file = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "contacts.txt");
			File.WriteAllLines(file, new[] { "Иван;Петров;111", "Анна;Бельская;222,333" }.Concat(more));
			Environment.SetEnvironmentVariable("CALREVIK_CONTACTS", file);
			UserSettings.Login = "contacts";
			FrogGlobals.UseOnlySms = false;
			App.Do("tab 1");
			App.Show<AdressBookViewController>(1).EnteredForeground();
			// An empty search text brings back every contact, so the returned screen shows all
			// sections.
			return App.Do("type searchBar ");
		}

		[Fact]
		public void ContactsShowInLetterSectionsAndATapCallsAOneNumberContact()
		{
			string screen = ShowContacts();
			Assert.Contains("section 0 \"А\"\n    row 0: Анна Бельская\n  section 1 \"И\"\n    row 0: Иван Петров", screen.Replace("\r", ""));

			// Clearing the balance first lets the wait notice the value that the call brings back.
			UserSettings.CurrentBalance = "";
			App.Do("row 1 0");
			App.Until(() => UserSettings.CurrentBalance == "20");

			Assert.Equal("111", FrogGlobals.lastCalledNum);
			Assert.Equal(20, TestServer.Service.Balance("contacts"));
		}

		[Fact]
		public void SectionsFollowTheNamesAndEachContactKeepsItsRowAndANumberlessOneCallsNothing()
		{
			string screen = ShowContacts("Алекс;Яковлев;444", "Иван;Петров;555", "Мария Анна;Гусева;666", "Нет;Номера;");
			Assert.Contains("section 0 \"А\"\n    row 0: Алекс Яковлев\n    row 1: Анна Бельская\n  section 1 \"И\"\n    row 0: Иван Петров\n    row 1: Иван Петров\n"
				+ "  section 2 \"М\"\n    row 0: Мария Анна Гусева\n  section 3 \"Н\"\n    row 0: Нет Номера", screen.Replace("\r", ""));

			UserSettings.Login = "sections";
			var called = new string[2];
			for (int row = 0; row < 2; row++)
			{
				App.Do("row 1 " + row);
				called[row] = FrogGlobals.lastCalledNum;
			}
			// The two identical Иван Петров rows may hold either number, so the calls are compared
			// sorted.
			Assert.Equal(new[] { "111", "555" }, called.OrderBy(n => n));

			// Tapping the numberless contact, both in the list and after a search, leaves the last
			// called number unchanged.
			App.Do("row 3 0", "type searchBar Нет", "row 0 0");
			Assert.Equal(called[1], FrogGlobals.lastCalledNum);
		}

		[Fact]
		public void AContactWithSeveralNumbersIsCalledOnTheChosenOne()
		{
			ShowContacts();
			UserSettings.Login = "chooser";
			Assert.Contains("[222 | 333 | Отмена]", App.Do("row 0 0"));
			App.Do("tap 333");
			Assert.Equal("333", FrogGlobals.lastCalledNum);
		}

		[Fact]
		public void TheSearchBarFiltersByNameAndAnEmptyTextShowsAll()
		{
			ShowContacts();
			string found = App.Do("type searchBar иван");
			Assert.Contains("Иван Петров", found);
			Assert.DoesNotContain("Анна", found);
			Assert.Contains("Анна", App.Do("type searchBar "));
		}
	}
}
