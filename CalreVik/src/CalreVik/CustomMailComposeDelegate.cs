/*
 * Dismisses the mail composer when it finishes, whatever the result or error.
 */
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.MessageUI;
 
namespace CalreVik
{
	public class CustomMailComposeDelegate : MFMailComposeViewControllerDelegate
	{
		public CustomMailComposeDelegate () : base ()
		{	
		}
		
		public override void Finished (MFMailComposeViewController controller, MFMailComposeResult result, NSError error)
		{
			controller.DismissViewController (true, null);
		}
	}
}
