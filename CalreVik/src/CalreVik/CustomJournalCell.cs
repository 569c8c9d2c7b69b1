/*
 * Wraps a journal table cell loaded from a nib. The outlet setters store the cell and its labels,
 * and the write-only text properties copy values straight into those labels. The text setters need
 * the outlets to be connected first, because they dereference the stored labels.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace CalreVik
{
	[Register("CustomJournalCell")]
	public class CustomJournalCell : UIViewController
	{
		private UITableViewCell _cell;
		private UILabel _contactNameLbl;
		private UILabel _talkTimeLbl;
		private UILabel _contactPhoneLbl;
		private UILabel _phoneWithoutContactLbl;
		
		public CustomJournalCell(IntPtr handle) : base(handle) { }
		
		public CustomJournalCell() : base()
		{
			
		}

		#region nibmethods
		void Initialize () 
        {
		}
		#endregion
		
		#region Work on outlets
		////All the work is done here

        [Outlet]
        private UITableViewCell cell
        {
            set { _cell = value; }
        }

        [Outlet]
        public UILabel contactNameLbl
        {
            set { _contactNameLbl = value; }
        }

        [Outlet]
        public UILabel talkTimeLbl
        {
            set { _talkTimeLbl = value; }
        }

        [Outlet]
        public UILabel contactPhoneLbl
        {
            set { _contactPhoneLbl = value; }
        }

        [Outlet]
        public UILabel phoneWithoutContactLbl
        {
            set { _phoneWithoutContactLbl = value; }
        }

        #endregion
		
		#region actions
		////All the actions are placed here
        public string ContactName
        {
            // Each setter writes to the label passed in through the matching outlet; setting one
            // before the nib is loaded throws NullReferenceException.
            set { _contactNameLbl.Text = value; }
        }

		public string ContactPhoneNumber
		{
			set { _contactPhoneLbl.Text = value; }
		}

        public string LastTalkTime
        {
            set { _talkTimeLbl.Text = value; }
        }

		public string PhoneWithoutContact
		{
			set {_phoneWithoutContactLbl.Text = value; }
		}
        #endregion		
	}
}
