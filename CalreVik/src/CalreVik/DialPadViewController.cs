/*
 * Dial pad screen. Nib outlets supply the phone field and the buttons, and ViewDidLoad sets the
 * button images and then attaches the handlers. Each key appends its own normal-state title to the
 * phone field, and the delete key removes characters on a repeating timer while it is held. The
 * outlets must be connected before ViewDidLoad, since both setup methods use them directly.
 */
using System;
using System.Collections.Generic;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace CalreVik
{
	[Register("DialPadViewController")]
	public class DialPadViewController : UIViewController
	{
		public DialPadViewController(IntPtr handle) : base(handle) { }
		public DialPadViewController() : base()
		{}
		
		public override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
        	// Releases the view if it doesn't have a superview.
		}
		
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();				
		
			SetPicturesToButtons();
			SetActionsToButtons();
		}    
		
		
		private ContactItem typedContact;
		

		private void SetPicturesToButtons()
		{
			// Keys one to nine use one of two images; zero, star, pound and plus get no image
			// here.
			_oneBtn.SetImage(UIImage.FromFile("images/dialpad_button_1.png"), UIControlState.Normal);
			_twoBtn.SetImage(UIImage.FromFile("images/dialpad_button_2.png"), UIControlState.Normal);
			_threeBtn.SetImage(UIImage.FromFile("images/dialpad_button_2.png"), UIControlState.Normal);
			_fourBtn.SetImage(UIImage.FromFile("images/dialpad_button_1.png"), UIControlState.Normal);
			_fiveBtn.SetImage(UIImage.FromFile("images/dialpad_button_2.png"), UIControlState.Normal);
			_sixBtn.SetImage(UIImage.FromFile("images/dialpad_button_1.png"), UIControlState.Normal);
			_sevenBtn.SetImage(UIImage.FromFile("images/dialpad_button_2.png"), UIControlState.Normal);
			_eightBtn.SetImage(UIImage.FromFile("images/dialpad_button_1.png"), UIControlState.Normal);
			_nineBtn.SetImage(UIImage.FromFile("images/dialpad_button_2.png"), UIControlState.Normal);
			_callBtn.SetImage(UIImage.FromFile("images/pp4.png"), UIControlState.Normal);
			_deleteBtn.SetImage(UIImage.FromFile("images/delete_button.png"), UIControlState.Normal);
		}
		
		private void SetActionsToButtons()
		{
			// The delete handlers capture timer, so it is shared across presses.
			NSTimer timer = null;
			
			this._oneBtn.TouchUpInside += (sender, e) => {
				// The appended text is the button's title from the nib, so relabelling a key
				// changes what it types.
				_phoneTfx.Text += _oneBtn.Title(UIControlState.Normal);
			};
			
			this._twoBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _twoBtn.Title(UIControlState.Normal);
			};
			
			this._threeBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _threeBtn.Title(UIControlState.Normal);
			};
			
			this._fourBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _fourBtn.Title(UIControlState.Normal);
			};
			
			this._fiveBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _fiveBtn.Title(UIControlState.Normal);
			};
			
			this._sixBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _sixBtn.Title(UIControlState.Normal);
			};
			
			this._sevenBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _sevenBtn.Title(UIControlState.Normal);
			};
			
			this._eightBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _eightBtn.Title(UIControlState.Normal);
			};
			
			this._nineBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _nineBtn.Title(UIControlState.Normal);
			};
			
			this._zeroBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _zeroBtn.Title(UIControlState.Normal);
			};
			
			this._starBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _starBtn.Title(UIControlState.Normal);
			};
			
			this._poundBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _poundBtn.Title(UIControlState.Normal);
			};
			
			this._plusBtn.TouchUpInside += (sender, e) => {
				_phoneTfx.Text += _plusBtn.Title(UIControlState.Normal);
			};
			
			// Holding delete starts a repeating 1-second timer, so the first character goes after
			// one second rather than on touch. With 123 held, the field reads 12, then 1, then
			// empty, and the next tick invalidates the timer.
			this._deleteBtn.TouchDown += (sender, e) => {
				// The callback invalidates its own timer, not a newer one in the shared variable.
				NSTimer own = null;
				own = timer = NSTimer.CreateRepeatingScheduledTimer(1, () => {
					if (_phoneTfx.Text.Length > 0) {
						_phoneTfx.Text = _phoneTfx.Text.Remove(_phoneTfx.Text.Length - 1, 1);
					} else {
						own.Invalidate();
					}
				});
			};
			
			// The timer stops however the press ends: lifted inside or outside the key, or cancelled.
			EventHandler stopDelete = (sender, e) => {
				if (timer != null)
					timer.Invalidate();
			};
			this._deleteBtn.TouchUpInside += stopDelete;
			this._deleteBtn.TouchUpOutside += stopDelete;
			this._deleteBtn.TouchCancel += stopDelete;
			
			this._callBtn.TouchUpInside += HandleCallBtnTouchUpInside;
		}
		
		private void HandleCallBtnTouchUpInside (object sender, EventArgs e)
		{
			string number = _phoneTfx.Text;
			if (String.IsNullOrEmpty(number))
				return;
			
			// A typed number has no contact; its id comes from the number, so each number keeps
			// its own journal entry.
			int id = 0;
			foreach (char c in number)
				id = unchecked(id * 31 + c);
			typedContact = new ContactItem("", "", new string[] { number }, id);
			Settings.Call(typedContact, number);
		}
		
		#region Work on outlets
		private UITextField _phoneTfx;
		private UIButton _oneBtn;
		private UIButton _twoBtn;
		private UIButton _threeBtn;
		private UIButton _fourBtn;
		private UIButton _fiveBtn;
		private UIButton _sixBtn;
		private UIButton _sevenBtn;
		private UIButton _eightBtn;
		private UIButton _nineBtn;
		private UIButton _starBtn;
		private UIButton _zeroBtn;
		private UIButton _poundBtn;
		private UIButton _deleteBtn;
		private UIButton _callBtn;
		private UIButton _plusBtn;
		
        /// <summary>
        /// The outlet setters are write-only and just store the nib objects in the fields above.
        /// </summary>
        [Outlet]
        private UITextField PhoneTfx
        {
            set { _phoneTfx = value; }
        }

        [Outlet]
        private UIButton OneBtn
        {
            set { _oneBtn = value; }
        }

        [Outlet]
        private UIButton TwoBtn
        {
            set { _twoBtn = value; }
        }

        [Outlet]
        private UIButton ThreeBtn
        {
            set { _threeBtn = value; }
        }

        [Outlet]
        private UIButton FourBtn
        {
            set { _fourBtn = value; }
        }

        [Outlet]
        private UIButton FiveBtn
        {
            set { _fiveBtn = value; }
        }

        [Outlet]
        private UIButton SixBtn
        {
            set { _sixBtn = value; }
        }

        [Outlet]
        private UIButton SevenBtn
        {
            set { _sevenBtn = value; }
        }

        [Outlet]
        private UIButton EightBtn
        {
            set { _eightBtn = value; }
        }

        [Outlet]
        private UIButton NineBtn
        {
            set { _nineBtn = value; }
        }

        [Outlet]
        private UIButton StarBtn
        {
            set { _starBtn = value; }
        }

        [Outlet]
        private UIButton ZeroBtn
        {
            set { _zeroBtn = value; }
        }

        [Outlet]
        private UIButton PoundBtn
        {
            set { _poundBtn = value; }
        }

        [Outlet]
        private UIButton DeleteBtn
        {
            set { _deleteBtn = value; }
        }

        [Outlet]
        private UIButton CallBtn
        {
            set { _callBtn = value; }
        }

        [Outlet]
        private UIButton PlusBtn
        {
            set { _plusBtn = value; }
        }

        #endregion
	
		#region Lifecycle functions
		
		public override void ViewDidUnload()
		{
			base.ViewDidUnload();
			// Clear any references to subviews of the main view in order to
			// allow the Garbage Collector to collect them sooner.
		}
		#endregion
	}
}
