/*
 * Recent-calls screen that owns a JournalData source, refreshes it each time the view appears and
 * sets Settings.isInPhoneCall and calls when the source reports a selected person.
 */
using System;
using MonoTouch.UIKit;
using MonoTouch.Foundation;

namespace CalreVik
{
    [Register("JournalViewController")]
    public class JournalViewController : UIViewController
    {
        public JournalViewController(IntPtr handle) : base(handle)
        {
        }

        public JournalViewController() : base()
        {
        }

        //All the work is done here

        public override void DidReceiveMemoryWarning()
        {
            base.DidReceiveMemoryWarning();
			
            // Releases the view if it doesn't have a superview.
        }

        private JournalData journalData;
        private UITableView _journalTable;
		
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
			
            this.journalData = new JournalData();
			
            this._journalTable.Source = this.journalData;
            // This subscription lets a row tap reach CallPerson, which places the call.
            journalData.PersonFromJournalSelected += CallPerson;
        }

        private void ReloadTable()
        {
            // A fresh source has no selection handler, so the handler is subscribed again before
            // the table reloads.
            journalData = new JournalData();
			
            _journalTable.Source = journalData;
            journalData.PersonFromJournalSelected += CallPerson;
			
            _journalTable.ReloadData();
        }
		
        public override void ViewDidUnload()
        {
            base.ViewDidUnload();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
            // The journal is rebuilt on every appearance, so a call placed from another tab shows
            // up when this one returns.
            ReloadData();
        }

        private void ReloadData()
        {
            journalData.ReloadData();
            _journalTable.ReloadData();
        }

        private void CallPerson(ContactItem person, string phoneNumber)
        {
            Settings.isInPhoneCall = true;
            // An empty number (the last-called row before any call) places no call.
            if (!String.IsNullOrEmpty(phoneNumber))
                Settings.Call(person, phoneNumber);
        }
		
        [Outlet]
        private UITableView journalTable
        {
            set { _journalTable = value; }
        }
    }
}
