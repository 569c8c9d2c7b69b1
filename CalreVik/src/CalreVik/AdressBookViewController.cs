/*
 * Address-book screen that places calls. CallPerson is reached through the static Settings.Call
 * event. It records the call in the in-memory journal and in the saved XML journal, stores the
 * number as FrogGlobals.lastCalledNum and then calls FrogGlobals.Redirect.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace CalreVik
{
	[Register("AdressBookViewController")]
	public class AdressBookViewController : UIViewController
	{
		private AdressBookData abData;
		private UITableView _contactsTable;
		private UISearchBar _searchBar;
		// The app's page in the store, where it is rated.
		private const string RateUrl = "itms-apps://itunes.apple.com/app/id000000000";
		
		public AdressBookViewController(IntPtr handle) : base(handle)
		{
			// Both constructors subscribe to a static event, which keeps a reference to this
			// controller.
			Settings.Call += HandlePersonSelected;
		}
	
		public AdressBookViewController() : base()
		{	
			Settings.Call += HandlePersonSelected;
		}
		
		public override void DidReceiveMemoryWarning ()
		{			
			base.DidReceiveMemoryWarning ();			
		}
		
		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();	
			
			abData = new AdressBookData();
			abData.PersonSelected += (person, phoneNumber) => Settings.Call(person, phoneNumber);
			_contactsTable.Source = abData;
			RefreshData();
			
			// A search text shows the contacts whose name holds it; an empty one the whole list.
			_searchBar.TextChanged += (sender, e) => {
				if (String.IsNullOrEmpty(e.SearchText))
				{
					_contactsTable.Source = abData;
				}
				else
				{
					var results = new MySearchResultsSource();
					results.filteredContacts = abData.contacts.FindAll(c => (c.firstName + " " + c.lastName).IndexOf(e.SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0);
					results.PersonSelected += (person, phoneNumber) => Settings.Call(person, phoneNumber);
					_contactsTable.Source = results;
				}
				_contactsTable.ReloadData();
			};
		}

		private void ShowRateThisDialog()
		{
        	UIAlertView alert = new UIAlertView();
        	alert.Title = "Оцените приложение";
			alert.AddButton("Конечно");
			alert.AddButton("Нет, спасибо");
			alert.AddButton("Напомнить позже");
        	alert.Message = "Если вам нравится Damn Frog, оцените приложение на Applestore. Это очень поможет в продвижении приложения";
			Settings.WasAsked = true;
			alert.Clicked += (sender, e) => {
				if (e.ButtonIndex == 0)
					UIApplication.SharedApplication.OpenUrl(new NSUrl(RateUrl));
				else if (e.ButtonIndex == 2)
					Settings.WasAsked = false;
			};
        	alert.Show();
		
		}

        	
		private void HandlePersonSelected(ContactItem person, string phoneNumber)
		{
			CallPerson(person, phoneNumber);
		}
		
		private void CallPerson(ContactItem person, string phoneNumber)
		{
			JournalPersons jp = new JournalPersons(person, phoneNumber);
			// Shifts non-null entries one slot down, from index 3 back to 0, so slot 0 is free for
			// the new call and slot 4 receives what was in slot 3.
			for (int k = 3; k >= 0; k--)
			{
				if (FrogGlobals.Journal[k] != null)
					FrogGlobals.Journal[k+1] = FrogGlobals.Journal[k];
			}
			FrogGlobals.Journal[0] = jp; 
			
			XmlHelper helper = new FrogGlobals().SaveFrog().XmlHelper;
			// Only the first saved entry with this contact id is replaced (entries without a contact
			// are kept); the list is then sorted by date and cut to its first 10 entries.
			int idx = helper.list.FindIndex(el => el.ContactItem != null && person != null && el.ContactItem.id == person.id);
			if (idx != -1)
				helper.list.RemoveAt(idx);
			helper.list.Add(jp);
			helper.SortByDate();
			if (helper.list.Count > 10)
			{
				helper.list.RemoveRange(10, helper.list.Count - 10);
			}
			helper.WriteInXml();
			
			// call the phone number
			FrogGlobals.lastCalledNum = phoneNumber;
			
			// lastCalledNum is set before Redirect is called; JournalData also reads it to order
			// and pick rows.
			FrogGlobals.Redirect();
		}
		
		public override void ViewDidUnload ()
		{
			// Release any retained subviews of the main view.
			// e.g. myOutlet = null;			
			
			base.ViewDidUnload ();			
		}

		public void EnteredForeground ()
		{
			RefreshData();
		}

		private void RefreshData()
		{
			abData.RefreshData();
			_contactsTable.ReloadData();
		}
		
		public override void ViewDidAppear (bool animated)
		{	
			// The rating prompt appears only when the counter equals exactly 2 and the user was
			// not asked yet; ShowRateThisDialog sets Settings.WasAsked.
			if (FrogGlobals.CountPressingButton == 2 && !Settings.WasAsked)
			{
				this.ShowRateThisDialog();
			}
					
			base.ViewDidAppear (animated);
		}
		
		[Outlet]
		public UITableView contactsTable
		{
			set { _contactsTable = value; }
		}
		
		[Outlet]
		public UISearchBar searchBar
		{
			set { _searchBar = value; }
		}
	}
}
