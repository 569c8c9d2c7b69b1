/*
 * Runs the call-forwarding screen: its Continue button either requests activation, sends a
 * forwarding command, or moves on to the help screen, and the view slides up while the keyboard is
 * shown. The button handler reads the stored login from DB. With no login it registers this
 * controller with SmsSender and asks for activation. With a login it compares the entered number
 * with toNumber, the stored forwarding number, then either saves the flag and presents HelpViewController or composes a
 * forwarding SMS. Keyboard observers added in ViewDidLoad are removed in ViewDidUnload.
 */
using System;
using System.Drawing;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.MessageUI;
using SimpleDB;
using SQLite;

namespace CalreVik
{
	[Register ("RedirectViewController")]
	public class RedirectViewController : UIViewController
	{
		/// <summary>
		/// Set by SetKeyboardPos to the point 216 points above the view's bottom edge.
		/// </summary>
		PointF keyboardPos;
		UIView dummyView;
		HelpViewController helpVC;
		string toNumber;
		
		[Outlet]
		UIImageView stepOneImg { get; set; }
		
		[Outlet]
		UIImageView stepTwoImg { get; set; }
		
		[Outlet]
		UILabel firstLbl { get; set; }
		
		[Outlet]
		UITextField fromNumberTbx { get; set; }
		
		[Outlet]
		UITextField toNumberTbx { get; set; }
		
		[Outlet]
		UIButton doneBtn { get; set; }
		
		[Outlet]
		UILabel stepOneLbl { get; set; }
		
		[Outlet]
		UILabel stepTwoLbl { get; set; }
		
		[Outlet]
		UILabel fromNumberLbl { get; set; }
		
		public RedirectViewController (IntPtr handle) : base (handle)
		{
		}
		public RedirectViewController () : base ("RedirectViewController", null)
		{
		}
		
		public override void DidReceiveMemoryWarning ()
		{
			// Releases the view if it doesn't have a superview.
			base.DidReceiveMemoryWarning ();
			
			// Release any cached data, images, etc that aren't in use.
		}
		
		#region View lifecycle
		
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			
			if (doneBtn != null) {
				doneBtn.SetTitle ("Продолжить", UIControlState.Normal);
				doneBtn.Font = UIFont.FromName( "Raleway-Bold", 18 );
				doneBtn.SetBackgroundImage (UIImage.FromFile("img/button_bg.png"), UIControlState.Normal);
				doneBtn.SetBackgroundImage (UIImage.FromFile("img/button_bg-2.png"), UIControlState.Selected);
				doneBtn.TouchUpInside += ((s, e) => {
					doneBtn.Selected = false;
					firstLbl.Hidden = true;
					// An empty string means no login has been stored, which sends control to the
					// activation branch below.
					var user = DB.ReadLogin();
					
					if(user != "") {
						toNumber = DB.ReadRedirectNumber();
						// When the entered number equals toNumber, no SMS is composed; the flag is
						// saved and the help screen is presented instead.
						if(toNumber == toNumberTbx.Text){
							DB.SaveFlag(true);
							helpVC = new HelpViewController();
							this.PresentViewController( helpVC, true, null);
						}else{
							// RegisterView must come before the send, because SmsSender presents
							// its composer from the registered controller and only logs when none
							// is set. It also resets SmsSender's current person to an empty
							// ContactItem.
							SmsSender.RegisterView( this );
							SmsSender.RedirectNumber( DB.ReadLogin(), DB.ReadPassword(), toNumberTbx.Text );
						}
					} else {
						SmsSender.RegisterView( this );
						// The true passed here does not decide anything: SendActivation overrides
						// it based on whether a SID is already stored.
						SmsSender.SendActivation( true );
					}

				});
			}
			
			// Runs each time the view loads, after the button has been wired.
			DB.CreateTables();
			
			// These observers call WillShow and WillHide, which move the whole view so the text
			// fields stay above the keyboard.
			NotificationCenter.DefaultCenter.AddObserver (UIKeyboard.WillShowNotification, WillShow);
			NotificationCenter.DefaultCenter.AddObserver (UIKeyboard.WillHideNotification, WillHide);
			
			// create a dummy view for filling in empty space
			dummyView = new UIView(new RectangleF(0, 0, 320, 216));
			dummyView.AutoresizingMask = UIViewAutoresizing.FlexibleWidth;
			dummyView.BackgroundColor = UIColor.FromRGB (209, 213, 218);
		}

		public override void ViewDidUnload ()
		{
			NotificationCenter.DefaultCenter.RemoveObserver (UIKeyboard.WillShowNotification);
			NotificationCenter.DefaultCenter.RemoveObserver (UIKeyboard.WillHideNotification);


			base.ViewDidUnload ();
		}
		
		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);
			
			
		}
		
		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);
			
			// Shows the label again on every appearance; tapping the button hides it.
			firstLbl.Hidden = false;
		}

		
		public override void ViewDidDisappear (bool animated)
		{
			base.ViewDidDisappear (animated);
		}
		#endregion
		
		
		#region Keyboard scrap

		void WillShow(object a, EventArgs c)
		{
			AnimateField ( true );
		}
		
		void WillHide(object a, EventArgs c)
		{
			AnimateField ( false );
		}
		
		/// <summary>
		/// Animates over 0.3 seconds to a fixed 320x460 frame, at y = -120 while the keyboard is up
		/// and y = 0 otherwise.
		/// </summary>
		void AnimateField(bool state)
		{
			UIView.BeginAnimations(null);
			UIView.SetAnimationDuration(0.30);
			
			if(state){
				View.Frame = new Rectangle(0, -120, 320, 460);	
			}
			else{
				View.Frame = new Rectangle(0, 0, 320, 460);	
			}
			
			UIView.CommitAnimations();
		}
		
		void SetKeyboardPos(object obj)
		{
			// 216 is the same height used for dummyView; for example, a view bottom of 460 gives a
			// y of 244.
			keyboardPos = new PointF(0, View.Frame.Bottom - 216);
			
		}
		
		/// <summary>
		/// Has the same effect as AnimateField(false): the view returns to y = 0 with a 0.3-second
		/// animation.
		/// </summary>
		void ReturnToDefault()
		{
			UIView.BeginAnimations(null);
			UIView.SetAnimationDuration(0.30);
			View.Frame = new Rectangle(0, 0, 320, 460);
			UIView.CommitAnimations();
		}
		#endregion
	}
}
