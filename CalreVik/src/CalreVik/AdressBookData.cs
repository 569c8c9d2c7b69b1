/*
 * Supplies the address-book table. RefreshData reads every contact from the device address book,
 * groups the contacts into letter sections and keeps a ContactItem list for each section.
 * RowSelected turns a tapped contact into a phone number for the PersonSelected event: a contact
 * with one number is reported directly, and one with several goes through a reused PhoneChooser
 * first. A second source applies the same number choice to a flat search-result list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.AddressBook;
using MonoTouch.CoreFoundation;
using CalreVik;

namespace CalreVik
{
	public class AdressBookData : UITableViewSource
	{
		public AdressBookData ()
		{
		}
		
		public void RefreshData()
		{
			names = new List<string>();
			ContactList helper = new ContactList();
			var en = new ABAddressBook().GetPeople().AsEnumerable().GetEnumerator();
			while (en.MoveNext())
			{
				
				ABPerson person = en.Current;
				// Phone values are converted to strings, so ContactItem holds plain text rather
				// than address-book values.
				string[] phones = new string[person.GetPhones().Count] ;
				for (int i = 0; i < person.GetPhones().Count; i++)
				{
					phones[i] = person.GetPhones()[i].Value.ToString();
				}
				helper.list.Add(new ContactItem(person.FirstName, person.LastName, phones, person.Id));
	  
			}
			// sorting for the sectionlist: by the shown name "First Last", whose first letter is the section's
			helper.list.Sort((person1, person2) => string.Compare(person1.firstName + " " + person1.lastName, person2.firstName + " " + person2.lastName));
            // The names keep that order, so the n-th name is the n-th contact's.
            names = helper.GetNames();
			
			// seceond version of making sections. I made my own. It is faster and requires less memory, but it is little complecated
			// A section starts wherever a name does not begin with the current section's letter.
			// For the ordered names Alex Cole, Anna Bell, Boris Dunn this counts 2 sections, A and
			// B.
			string letter = "";
			int count = 0; 
			foreach (var name in names) 
			{
				if (letter.Length == 0 || !name.StartsWith(letter))
				{
					count++;
					letter = name[0].ToString();
				}
			}
			
			sectionList = new string[count];
			sectionElements = new Dictionary<int, List<ContactItem>>();
			filtredNames = new List<string>();
			// The filtered list starts as a full copy of names, so with no search every name is
			// shown.
			filtredNames.AddRange(names);
			letter = "";
			int k = 0;
			int n = 0;
			foreach (var elem in names)
			{
				if (letter.Length == 0 || !elem.StartsWith(letter))
				{
					sectionList[k] = elem[0].ToString();
					letter = sectionList[k];
					k++;
				}
				
				// The contact is the one in the same place as its name, so two contacts with the same
				// name keep a row each; k-1 is the index of the section opened most recently.
				ContactItem person = helper.list[n++];
				if (!sectionElements.ContainsKey(k-1)) 
				{
					sectionElements.Add(k-1, new List<ContactItem>());
				}
				
				sectionElements[k-1].Add(person);
			}
			contacts = helper.list;
		}
		
		
		public List<ContactItem> contacts;
        private PhoneChooser phoneChooser;

        private string[] sectionList;            // names of the section in the adress book. ex.: A, B, C, D, #
		private List<string> names;              // names of the persons in the address book
		private List<string> filtredNames;       // names of persond filtred by the search
		private Dictionary<int, List<ContactItem>> sectionElements;       // ibformation about what persons are in a particular section
        public event PersonSelectedHandler PersonSelected;

        public override int NumberOfSections(UITableView tableView)
        {
            return sectionList == null ? 0 : sectionList.Length;
        }

        public override int RowsInSection(UITableView tableview, int section)
        {
            return sectionElements[section].Count;
        }

        public override string TitleForHeader(UITableView tableView, int section)
        {
            return sectionList[section];
        }

        public override string[] SectionIndexTitles(UITableView tableView)
        {
            return sectionList;
        }

        public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
        {
            ContactItem person = sectionElements[indexPath.Section][indexPath.Row];
            var cell = new UITableViewCell(UITableViewCellStyle.Default, "contact");
            cell.TextLabel.Text = person.firstName + " " + person.lastName;
            return cell;
        }

        public override void RowSelected(MonoTouch.UIKit.UITableView tableView, MonoTouch.Foundation.NSIndexPath indexPath)
        {
            ContactItem person = sectionElements[indexPath.Section][indexPath.Row];
            // With fewer than two numbers the first entry is used, and a contact without a number
            // places no call; with two or more the user picks one in the PhoneChooser, which is
            // created once and reused.
            if (person.phoneNumbers.Length < 2)
            {
                string phone_num = person.phoneNumbers.FirstOrDefault();
                if (PersonSelected != null && !String.IsNullOrEmpty(phone_num))
                    PersonSelected(person, phone_num);
            }
            else
            {
                if (phoneChooser == null)
                {
                    phoneChooser = new PhoneChooser();
                }
                phoneChooser.Show(person.phoneNumbers, (pn) =>
                {
                    	PersonSelected(person, pn);
                });
            }

            // The row is deselected without animation right after the number is reported or the
            // chooser is shown.
            tableView.DeselectRow(indexPath, false);
        }
    }
}

// user can search the person by his/her name
internal class MySearchResultsSource : UITableViewSource
{
    public MySearchResultsSource()
    {
    }

    public event PersonSelectedHandler PersonSelected;
    public List<ContactItem> filteredContacts;
    private PhoneChooser phoneChooser;

    public override int RowsInSection(UITableView tableview, int section)
    {
        return filteredContacts == null ? 0 : filteredContacts.Count;
    }

    public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
    {
        ContactItem person = filteredContacts[indexPath.Row];
        var cell = new UITableViewCell(UITableViewCellStyle.Default, "found");
        cell.TextLabel.Text = person.firstName + " " + person.lastName;
        return cell;
    }

    /// <summary>
    /// Same number choice as the address-book source, but the list is flat, so only the row index
    /// is used.
    /// </summary>
    public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
    {
        ContactItem person = filteredContacts[indexPath.Row];
        if (person.phoneNumbers.Length < 2)
        {
            string phone_num = person.phoneNumbers.FirstOrDefault();
            if (PersonSelected != null && !String.IsNullOrEmpty(phone_num))
                PersonSelected(person, phone_num);
        }
        else
        {
            if (phoneChooser == null)
            {
                phoneChooser = new PhoneChooser();
            }
            phoneChooser.Show(person.phoneNumbers, (pn) =>
            {
                	PersonSelected(person, pn);
            });
        }

        tableView.DeselectRow(indexPath, false);
    }
}
