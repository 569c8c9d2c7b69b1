/*
 * Shows a static help screen with three image outlets and hides the navigation bar when it loads.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace CalreVik
{
	[Register ("HelpActivationViewController")]
	public class HelpActivationViewController : UIViewController
	{
		[Outlet]
		UIImageView firstImg { get; set; }
		
		[Outlet]
		UIImageView secondImg { get; set; }
		
		[Outlet]
		UIImageView thirdImg { get; set; }
		
		public HelpActivationViewController (IntPtr handle) : base (handle)
		{
		}
		
		public HelpActivationViewController () : base ("HelpActivationViewController", null)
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
			// NavigationController is used without a null check, so this controller must be loaded
			// inside a navigation stack. The bar stays hidden afterwards, because nothing here
			// shows it again.
			this.NavigationController.NavigationBar.Hidden = true;		
		}
		
		public override void ViewDidUnload ()
		{
			base.ViewDidUnload ();
		}
		#endregion
	}
}
