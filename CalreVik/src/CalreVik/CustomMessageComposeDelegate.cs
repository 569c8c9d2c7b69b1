/*
 * Receives the results of the SMS composer that SmsSender presents. Callers set flags and values
 * through SetRedirect, SetSid and SavePerson before the composer is shown. When a message is sent,
 * Finished saves the forwarding number on a pool thread and, if a SID was set, stores it and shows
 * an alert. On cancel it re-runs the root controller's ViewWillAppear. The composer is dismissed
 * for every result. SmsSender shares one instance, and the flags stay set after use, so later
 * sends repeat these actions.
 */
using System;
using System.Threading;
using MonoTouch.Foundation;
using MonoTouch.MessageUI;
using MonoTouch.UIKit;

namespace CalreVik
{


	public class CustomMessageComposeDelegate : MFMessageComposeViewControllerDelegate
	{
		string phoneNumber;
		bool save;
		string redirectNumber;
		bool redirect;
		bool CheckSid = false;
		string sid;
		
		ContactItem item;
		
		public CustomMessageComposeDelegate () : base ()
		{	
		}
		
		public void SetRedirect (string RedirectNumber)
		{
			redirect = true;
			redirectNumber = RedirectNumber;
		}
		
		void SaveRedirect (string RedirectNumber)
		{
			try {
				Console.WriteLine ("SAVING REDIRECT NUMBER");
				
				DB.SaveRedirectNumber (DB.ReadLogin (), DB.ReadPassword (), RedirectNumber);				
			} catch (Exception ex) {
				Console.WriteLine ("Exception SAVING Redirect number: " + ex);
			}
		}
		
		public void SetSid (string Sid)
		{
			Console.WriteLine ("SETTING SID");
			
			CheckSid = true;
			sid = Sid;
		}
		
		public void SavePerson (ContactItem person, string PhoneNumber)
		{
			item = person;
			phoneNumber = PhoneNumber;
			save = true;
		}
		
		/// <summary>
		/// SendSIDRequest queues this delegate, which runs SmsSender.SendActivation(true) on a
		/// thread-pool thread.
		/// </summary>
		static WaitCallback checkSid = delegate(object state) {
			SmsSender.SendActivation(true);
		};
		
		public void SendSIDRequest ()
		{
			ThreadPool.QueueUserWorkItem(checkSid);
		}

		public override void Finished (MFMessageComposeViewController controller, MessageComposeResult result)
		{
			if (result == MessageComposeResult.Cancelled) {
				// On cancel, ViewWillAppear is called again on the window's root controller so it
				// can restore its state for appearing.
				UIApplication.SharedApplication.Delegate.Window.RootViewController.ViewWillAppear(true);
			} else if (result == MessageComposeResult.Failed) {
			} else {
				Console.WriteLine ("Message succeed");

				if (redirect) {
					// Saving runs on the thread pool; SaveRedirect catches and logs any failure.
					ThreadPool.QueueUserWorkItem (delegate(object state) {
						SaveRedirect (redirectNumber);
					});
				}
				
				
				
				if(CheckSid){
					Console.WriteLine("SID SID");
					// The SID is stored only after a successful send, and the alert tells the user
					// that the activation code was sent.
					DB.SaveSID(sid);
					UIAlertView alert = new UIAlertView();
					alert.Title = "Код активации отправлен. После получения SMS с кодом Вы сможете принимать звонки.";
					alert.AddButton("OK");
					alert.Show();
				}
			}
			
				// This runs for every result, including Failed.
				UIApplication.SharedApplication.KeyWindow.RootViewController.DismissViewController (true, () => {});
				
		}
	}
}
