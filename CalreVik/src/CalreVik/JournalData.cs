/*
 * Supplies the recent-calls table. ReloadData picks up to five saved journal entries whose first
 * two numbers are closest to the last called number. It then appends the entry for that number,
 * taken from the journal or the address book, or created without a contact. RowSelected resolves a
 * row to a phone number and raises PersonFromJournalSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.AddressBook;

namespace CalreVik
{
	public class JournalData : UITableViewSource
	{
		List<JournalPersons> tempJournal;
		
		public JournalData(IntPtr handle) : base(handle)
		{
		}
		
		public JournalData()
		{
		}

		/*
		 * данная функция должна применяться перед каждым появлением JournalViewController.
		 * она делает данные обновленный данные журанала
		 * */
		public void ReloadData()
		{
			// достаем все номера и сортируем их как напоминание
			XmlHelper helper = new XmlHelper();
			JournalPersons tempPerson;
			
			tempJournal = helper.list.ToList();
			// The distance is the smaller Levenshtein distance to phoneNumbers[0] and [1] (the
			// first alone for a contact with one number, the called number for an entry without a
			// contact); the five smallest are kept.
			tempJournal = tempJournal.OrderBy(x => x.ContactItem == null ? Levenshtein.GetDistance(FrogGlobals.lastCalledNum, x.LastCalledPhone) :
			                                   Math.Min(Levenshtein.GetDistance(FrogGlobals.lastCalledNum, x.ContactItem.phoneNumbers.ElementAtOrDefault(0)),
			                                   Levenshtein.GetDistance(FrogGlobals.lastCalledNum, x.ContactItem.phoneNumbers.ElementAtOrDefault(1) ?? x.ContactItem.phoneNumbers.ElementAtOrDefault(0))))
				.Take(5).ToList();
			
			// если номер важный мы его ищем в бд
			
			tempPerson = tempJournal.FirstOrDefault(n => n.LastCalledPhone == FrogGlobals.lastCalledNum);
			// The matching entry is removed and added back at the end, so the last-called number
			// is always the final row. With a match among the five the list keeps 5 rows; without
			// one it grows to 6.
			if (tempPerson != null)
				tempJournal.Remove(tempPerson);
			
			// second look in adress book
			if (tempPerson == null)
			{
				var abperson = new ABAddressBook().GetPeople()
					.Where(p => p.GetPhones() != null && p.GetPhones().Any(ph => ph.Value == FrogGlobals.lastCalledNum))
					.GetEnumerator();
				if (abperson.MoveNext())
				{
					ABMultiValue<string> phonelist = abperson.Current.GetPhones();
					string[] phones = new string[phonelist.Count];
					for (int i = 0; i < phonelist.Count; i++)
					{
						phones[i] = phonelist[i].Value;
					}
					ContactItem contact = new ContactItem(abperson.Current.FirstName, abperson.Current.LastName, phones, abperson.Current.Id);
					tempPerson = new JournalPersons(contact, FrogGlobals.lastCalledNum);
				}
				else
				{
					tempPerson = new JournalPersons(null, FrogGlobals.lastCalledNum);		
				}
			}
			
			tempJournal.Add(tempPerson);
			
			// journal keeps only entries that have a contact; table rows are still read from
			// tempJournal.
			journal = new List<ContactItem>();
			foreach (var item in tempJournal)
			{
				if (item.ContactItem != null)
				{
					journal.Add(item.ContactItem);
				}
			}
		}
		
		private List<ContactItem> journal;
        private PhoneChooser phoneChooser;

        public event PersonSelectedHandler PersonFromJournalSelected;

		public override int RowsInSection(UITableView tableview, int section)
		{
			return tempJournal == null ? 0 : tempJournal.Count;
		}

		// Each row is a CustomJournalCell loaded from its nib: the contact's name and number, or
		// the number alone when the call had no contact, and the time of the call.
		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			JournalPersons person = tempJournal[indexPath.Row];
			var journalCell = new CustomJournalCell();
			var cell = (UITableViewCell)journalCell.View;
			if (person.ContactItem != null)
			{
				journalCell.ContactName = person.ContactItem.firstName + " " + person.ContactItem.lastName;
				journalCell.ContactPhoneNumber = person.LastCalledPhone;
				journalCell.PhoneWithoutContact = "";
			}
			else
			{
				journalCell.ContactName = "";
				journalCell.ContactPhoneNumber = "";
				journalCell.PhoneWithoutContact = person.LastCalledPhone;
			}
			journalCell.LastTalkTime = person.LastCallTime.ToString("dd.MM HH:mm");
			return cell;
		}

		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			tableView.ScrollToRow(indexPath, UITableViewScrollPosition.Top,  true);
			
			ContactItem person = tempJournal[indexPath.Row].ContactItem;
			JournalPersons tempPerson = tempJournal[indexPath.Row];
			string phoneNumber;
			// A row for the last called number dials that number directly, even when it has no
			// contact.
			if (tempPerson.LastCalledPhone == FrogGlobals.lastCalledNum)
				phoneNumber = tempPerson.LastCalledPhone;
			else if (person.phoneNumbers.Length < 2)
			{
				// No number leaves it null, and the subscriber places no call.
				phoneNumber = person.phoneNumbers.FirstOrDefault();
			}
			else
			{
				if (phoneChooser == null)
				{
					phoneChooser = new PhoneChooser();
				}
				phoneChooser.Show(person.phoneNumbers, (pn) =>
				                  {
					PersonFromJournalSelected(person, pn);
				                  });
				// The event is raised from the chooser callback instead, so the method stops here.
				return;
			}
			PersonFromJournalSelected(person, phoneNumber);
		}
	}
}
