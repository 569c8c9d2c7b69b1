/*
 * Activation screen. The first button opens an SMS composer with a fixed recipient and body, and
 * when the composer finishes the controller requests an SID over HTTP. A non-empty SID unlocks the
 * code field and the Done button, turns the first button into Back and passes the SID and device
 * identifier to FrogGlobals.ActivationUser. An empty SID shows an error and keeps Done disabled,
 * and recivedSID decides which of the two roles the first button plays.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.Dialog;
using MonoTouch.MessageUI;

namespace CalreVik
{
	[Register("SmsActivationController")]
	
	public class SmsActivationController : UIViewController
	{
		public SmsActivationController (IntPtr handle) : base(handle) {}
		
		public SmsActivationController () : base()
		{
		}
		/// <summary>
		/// Only this constructor sets tab; Done, Back and the composer's finish handler all use it,
		/// so the other constructors leave them with a null tab.
		/// </summary>
		public SmsActivationController(UITabBarController _tab) : base()
		{
			tab = _tab;
		}
		
		private MFMailComposeViewController mail;
		private UITabBarController tab; // for composing sms
		private bool recivedSID = false;
		
		public override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
        	// Releases the view if it doesn't have a superview.
		}
		
		private UIView dummyView;
		private HelpActivationViewController helpActVC;
		private UIBarButtonItem helpBtn;
		
		
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			
			_sendSmsRequestBtn.BackgroundColor = UIColor.FromPatternImage(UIImage.FromFile("images/pp2.png"));
			_doneBtn.BackgroundColor = UIColor.FromPatternImage(UIImage.FromFile("images/pp1.png"));
			
			// Done stays disabled until an SID arrives.
			_doneBtn.Enabled = false;
			_doneBtn.SetTitle("Активация ожидается", UIControlState.Normal);
			
			_sendSmsRequestBtn.TouchUpInside += HandleSendSmsRequestBtnTouchUpInside;
			_doneBtn.TouchUpInside += HandleDoneBtnTouchUpInside;
			
			helpBtn = new UIBarButtonItem(UIBarButtonSystemItem.Organize);
			NavigationItem.SetRightBarButtonItem(helpBtn, true);
			helpBtn.Enabled = true;
			helpBtn.Clicked += (sender, e) => {
				if (helpActVC == null)
					helpActVC = new HelpActivationViewController();
				NavigationController.PushViewController(helpActVC, true);
			};
		}
		
		private void HandleDoneBtnTouchUpInside (object sender, EventArgs e)
		{
				NavigationController.PopViewControllerAnimated(true);
				tab.SelectedIndex = 0;
		}
		
		private void HandleSendSmsRequestBtnTouchUpInside (object sender, EventArgs e)
		{				
			if (!recivedSID)
			{
				MFMessageComposeViewController sms = new MFMessageComposeViewController();
				sms.Recipients = new string[] {"5550001234"};
				sms.Body = "New FrogBot Request";
				// Finished fires however the composer closes, so the SID request runs even if the
				// message was not sent.
				sms.Finished += (a, b) => {
					
					tab.DismissModalViewControllerAnimated(true);
					
					HttpRequestSender http = new HttpRequestSender();
					http.RecivedSID += HandleHttpRequestSenderRecivedSID;
					http.GetSID();
	
				};
				
				NavigationController.PresentModalViewController(sms, true);
			}
			else
			{
				// Once an SID is held, the same button acts as Back: it pops the screen, selects
				// the first tab and hides the keyboard.
				NavigationController.PopViewControllerAnimated(true);
				tab.SelectedIndex = 0;
				_responseTxf.ResignFirstResponder();
			}
		}
		
		private void HandleHttpRequestSenderRecivedSID (string SID)
		{
			string deviceUDID = UIDevice.CurrentDevice.UniqueIdentifier;


			// A null or empty SID counts as failure and resets recivedSID, so the next press sends
			// the SMS again.
			if (!String.IsNullOrEmpty(SID))
			{			
				_responseTxf.UserInteractionEnabled = true;
				_responseTxf.BackgroundColor = UIColor.White;
				_responseTxf.SpellCheckingType = UITextSpellCheckingType.No;
				_responseTxf.Placeholder = "Введите код активации";
				_doneBtn.Enabled = true;
				_sendSmsRequestBtn.SetTitle("Назад", UIControlState.Normal);
				_doneBtn.SetTitle("Готово", UIControlState.Normal);
				recivedSID = true;
				
				FrogGlobals.ActivationUser(SID, deviceUDID);
			}
			else
			{
				_doneBtn.Enabled = false;
				recivedSID = false;
				UIAlertView alert = new UIAlertView();
				alert.Title = "Ошибка";
				alert.Message = "Код активации не получен. Попробуйте еще раз";
				alert.AddButton("OK");
				alert.Show();
			}
		}
		
		#region Lifecycle functions
		
		public override void ViewDidUnload()
		{
			base.ViewDidUnload();
			// Clear any references to subviews of the main view in order to
			// allow the Garbage Collector to collect them sooner.
		}

		#endregion
		
		#region Work on outlets
		
		private UIImageView _stepOneImg;
		private UIImageView _stepTwoImg;
		private UIButton _sendSmsRequestBtn;
		private UIButton _doneBtn;
		private UITextField _responseTxf;
		
		[Outlet]
		private UIImageView stepOneImg
		{
			set {_stepOneImg = value;}			
		}

		[Outlet]
		private UIImageView StepTwoImg
		{
			set {_stepTwoImg = value;}
		}

		[Outlet]
		private UIButton sendSmsRequestBtn
		{
			set {_sendSmsRequestBtn = value;}
		}

		[Outlet]
		private UIButton doneBtn
		{
			set {_doneBtn = value;}
		}

		[Outlet]
		private UITextField ResponseTxf
		{
			set {_responseTxf = value;}
		}

		#endregion
	}
}
