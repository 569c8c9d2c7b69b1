/*
 * Shows the about screen: a scrolling page of labels and contact buttons that hand phone and web
 * links to the system through OpenUrl. ViewDidLoad sets the scroll area and fonts and attaches the
 * button handlers. Both the logo and web buttons open the same site. AnimateField shifts the view up
 * while the keyboard is visible and back down when it hides.
 */
using System;
using System.Drawing;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.MessageUI;

namespace CalreVik
{
	[Register ("AboutDevelopersViewController")]
	public class AboutDevelopersViewController : UIViewController
	{
		MFMailComposeViewController mail;
		
		[Outlet]
		UIScrollView scrollView { get; set; }
		
		[Outlet]
		UITextView textView { get; set; }
		
		[Outlet]
		UIImageView mailImage { get; set; }
		
		[Outlet]
		UIImageView phoneImage { get; set; }
		
		[Outlet]
		UIImageView webImage { get; set; }
		
		[Outlet]
		UIButton webBtn { get; set; }
		
		[Outlet]
		UIButton phoneBtn { get; set; }
		
		[Outlet]
		UIButton mailBtn { get; set; }
		
		[Outlet]
		UILabel andLbl { get; set; }
		
		[Outlet]
		UILabel firstLabel { get; set; }
		
		[Outlet]
		UILabel appStoreLbl { get; set; }
		
		[Outlet]
		UILabel endLabel { get; set; }
		
		[Outlet]
		UIButton logoBtn { get; set; }
		
		public AboutDevelopersViewController ()
		{
		}

		
		public AboutDevelopersViewController (IntPtr handle) : base(handle)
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
			
			// A 600-point content height on a 320-wide page lets the view scroll vertically past
			// the 460-point frame. PagingEnabled makes scrolling settle on view-sized pages.
			scrollView.ContentSize = new SizeF (320, 600);
			scrollView.ScrollEnabled = true;
			scrollView.PagingEnabled = true;
			scrollView.ShowsHorizontalScrollIndicator = true;
			scrollView.ShowsVerticalScrollIndicator = true;
			// The chained assignment gives all six controls the same font instance.
			andLbl.Font = mailBtn.Font = webBtn.Font = phoneBtn.Font = appStoreLbl.Font = firstLabel.Font = UIFont.FromName("Raleway-Regular", 16);
			
			mailBtn.Font = UIFont.FromName ("Raleway-Regular", 16);

			mailBtn.TouchUpInside += HandleMailBtnTouchUpInside;
			phoneBtn.TouchUpInside += HandlePhoneBtnTouchUpInside;
			webBtn.TouchUpInside += HandleWebBtnTouchUpInside;
			
			// The logo opens the same address as the web button.
			logoBtn.TouchUpInside += (logoBtnSender, logoBtnEvent) => {
				
				UIApplication.SharedApplication.OpenUrl(new NSUrl("http://www.callservice.example"));
			};
		}
		
		void HandleMailBtnTouchUpInside (object sender, EventArgs e)
		{
			if (!MFMailComposeViewController.CanSendMail)
				return;
			mail = new MFMailComposeViewController ();
			mail.SetToRecipients (new string[] { "support@callservice.example" });
			mail.MailComposeDelegate = new CustomMailComposeDelegate ();
			PresentViewController (mail, true, null);
		}
		
		void HandlePhoneBtnTouchUpInside (object sender, EventArgs e)
		{
			// The tel scheme hands the number to the phone app to dial.
			UIApplication.SharedApplication.OpenUrl (new NSUrl ("tel://8-800-000-00-00"));
		}
		
		void HandleWebBtnTouchUpInside (object sender, EventArgs e)
		{
			UIApplication.SharedApplication.OpenUrl (new NSUrl ("http://www.callservice.example"));
		}
		
		public override void ViewDidUnload ()
		{
			base.ViewDidUnload ();
		}
		#endregion
		#region NotificationsCenter
		void WillShow (object a, EventArgs c)
		{
			AnimateField (true);
		} 
		
		void WillHide (object a, EventArgs c)
		{
			AnimateField (false);
		}
		
		/// <summary>
		/// Works like the keyboard shift on the forwarding screen, but moves the view up 116 points
		/// instead of 120, over 0.3 seconds, to a fixed 320x460 frame.
		/// </summary>
		void AnimateField (bool state)
		{
			UIView.BeginAnimations (null);
			UIView.SetAnimationDuration (0.30);
			
			if (state) {
				View.Frame = new RectangleF (0, -116, 320, 460);				
			} else {
				View.Frame = new RectangleF (0, 0, 320, 460);	
			}

			UIView.CommitAnimations ();
		}
		#endregion
	}
}
