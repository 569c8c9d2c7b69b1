/*
 * Builds the service's SMS commands and presents one shared MFMessageComposeViewController from
 * the registered view controller. RegisterView must be called first. Each send path checks
 * CanSendText and that the composer is not already modal, then sets the body and recipient and
 * attaches the shared delegate. That delegate acts only after the user sends. The recipient comes
 * from the activation number stored in DB, with a fixed fallback. Activation either reuses the
 * stored SID or generates a new eight-digit code. Exceptions inside the send paths are caught and
 * written to the console.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.MessageUI;
using MonoTouch.UIKit;

namespace CalreVik
{
	public static class SmsSender
	{
		static Random rnd;

		static string aid;

		static string sid;

		static string number;

		static UIViewController viewController;
		/// <summary>
		/// Created once in the static constructor and reused for every send; the null checks below
		/// recreate it if needed.
		/// </summary>
		static MFMessageComposeViewController message;

		static CustomMessageComposeDelegate deleg;

		static ContactItem CurrentPerson;

		static string curentPersonNumber;
		
		static SmsSender ()
		{
			deleg = new CustomMessageComposeDelegate ();
			message = new MFMessageComposeViewController ();
		}

		public static void RegisterView (UIViewController v)
		{
			viewController = v;
			// Replaces any person registered earlier with an empty ContactItem.
			CurrentPerson = new ContactItem ();
		}
		
		public static void RegisterPerson (ContactItem item, string number)
		{
			curentPersonNumber = number;
			CurrentPerson = item;
		}
		
		public static void SendActivation (bool withSID)
		{
			try {
				DB.DeleteOldRecords ();

				rnd = new Random ();
				// Next(1000, 9999) returns 1000 to 9998, so the two values joined always give
				// eight digits; for example, 1234 and 5678 give "12345678".
				int v1 = rnd.Next (1000, 9999);
				int v2 = rnd.Next (1000, 9999);
				string totalAid = v1.ToString() + v2.ToString();

				// The withSID argument is overridden here. A stored SID means it is reused with
				// the stored activation number; no SID means a fresh code and the fallback number.
				if(DB.ReadSID() != "") {
					number = DB.ReadActivationNumber();
					withSID = true;
				} else {
					// SendActivationSms reads the activation number from DB again and falls back
					// to this value when none is stored.
					number = "+70000000000";
					withSID = false;					
				}

				if (deleg == null)
					deleg = new CustomMessageComposeDelegate ();
				if (message == null)
					message = new MFMessageComposeViewController ();
				if (MFMessageComposeViewController.CanSendText) {
					if (!message.IsModal) {
						if (viewController != null) {

							if(!withSID) {
								// The new code is handed to the delegate, which stores it as the
								// SID only if the user actually sends the message.
								deleg.SetSid(totalAid);
							}else{
								totalAid = DB.ReadSID();
							}

							SendActivationSms(totalAid, withSID, totalAid);
						} else {
							Console.WriteLine ("View controller was not registered");
						}
					} else {
						Console.WriteLine ("Message IS Modal");
					}
				} else {
					Console.WriteLine ("Can't Send SMS");
				}
			} catch (Exception ex) {
				Console.WriteLine ("Error taking activation sms: " + ex);
			}
		}

		public static void CheckBalance (string login, string password)
		{
			try {
				// SendSms replaces the body with "_b" whenever checkBalance is true.
				SendSms ("_b", true);
			} catch (Exception ex) {
				Console.WriteLine ("CHECK BALANCE FAILED WITH EXCEPTION: " + ex);
			}
		}

		public static void Call (string toNumber, string fromNumber, string login, string password)
		{
			// The body is the target number, a space, then the caller's number; SendSms also
			// records the current person on the delegate.
			SendSms (toNumber + " " + fromNumber, false);
		}

		public static void RedirectNumber (string login, string password, string forwardPhone)
		{
			try {
				// The body that is actually sent is built in SendRedirectSms from the stored login
				// and password, with only the digits of the login and the forwarding number.
				SendRedirectSms("m-" + login + " " + password + " " + forwardPhone, forwardPhone);
			} catch (Exception ex) {
				Console.WriteLine ("Exception Redirect numbers: " + ex);
			}
		}

		static void SendSms (string content, bool checkBalance)
		{
			try {
				number = DB.ReadActivationNumber();
				if (deleg == null)
					deleg = new CustomMessageComposeDelegate ();
				if (message == null)
					message = new MFMessageComposeViewController ();
				if (MFMessageComposeViewController.CanSendText) {
					if (!message.IsModal) {
						if (viewController != null) {
							// Balance checks always send "_b". Other messages record the current
							// person and that person's number on the delegate.
							if (checkBalance) {
								content = "_b";
							} else {
								if (CurrentPerson != null)
									deleg.SavePerson (CurrentPerson, curentPersonNumber); 
							}

							// This sets CheckSid on every regular send, so a successful send
							// stores the SID again and shows the activation alert.
							deleg.SetSid (DB.ReadSID ());
							message.MessageComposeDelegate = deleg;
							message.Body = content;

							// An empty stored activation number falls back to the fixed number.
							if (number == "") {
								number = "+70000000000";
							}
							message.Recipients = new string[] { number };
							viewController.PresentViewController (message, true, null);
						} else {
							Console.WriteLine ("View controller was not registered");
						}
					} else {
						Console.WriteLine ("Message IS Modal");
					}
				} else {
					Console.WriteLine ("Can't Send SMS");
				}
			} catch (Exception ex) {
				Console.WriteLine ("Error sending SMS: " + ex);
			}
		}

		static void SendActivationSms (string content, bool SIDEnabled, string sid)
		{
			try {
				number = DB.ReadActivationNumber ();	
				if (deleg == null)
					deleg = new CustomMessageComposeDelegate ();
				if (message == null)
					message = new MFMessageComposeViewController ();
				if (MFMessageComposeViewController.CanSendText) {
					if (!message.IsModal) {									
						message.MessageComposeDelegate = deleg;
						
						// Queues another SendActivation run on the thread pool before this
						// composer is presented.
						if (SIDEnabled)
							deleg.SendSIDRequest ();
						
						// An empty stored activation number falls back to the fixed number.
						if (number == "") {
							number = "+70000000000";
						}
						message.Body = Formatter.DigitsOnly (number) + "T" + content;
						message.Recipients = new string[] { number };
						// There is no null check on viewController here; SendActivation checks it
						// before calling.
						viewController.PresentViewController (message, true, null);
					} else {
						Console.WriteLine ("Message IS Modal");
					}
				} else {
					Console.WriteLine ("Can't Send SMS");
				}
			} catch (Exception ex) {
				Console.WriteLine ("Sending failed with exception: " + ex);
			}
		}
		
		static void SendRedirectSms (string content, string redirectNumber)
		{
			try {
				if (deleg == null)
					deleg = new CustomMessageComposeDelegate ();
				if (message == null)
					message = new MFMessageComposeViewController ();
				if (MFMessageComposeViewController.CanSendText) {
					if (viewController != null) {
						if (!message.IsModal) {
							if(viewController != null){
							deleg.SetRedirect (redirectNumber);
							message.MessageComposeDelegate = deleg;
							// The body is "m-", then the login's digits, a space, the password, a
							// space, and the forwarding number's digits.
							message.Body = "m-" + Formatter.DigitsOnly (DB.ReadLogin()) + " " + DB.ReadPassword() + " " + Formatter.DigitsOnly (redirectNumber);
							// The recipient is the stored activation number, or the fixed one.
							number = DB.ReadActivationNumber ();
							if (number == "") {
								number = "+70000000000";
							}
							message.Recipients = new string[] { number };
							viewController.PresentViewController (message, true, null);
							}
							
						} else {
							Console.WriteLine ("Message IS Modal");
						}
					}else {
						Console.WriteLine ("View controller was not registered");
					}
				} else {
					Console.WriteLine ("Can't Send SMS");
				}
			} catch (Exception ex) {
				Console.WriteLine ("Error sending Redirect SMS: " + ex);
			}
		}
	}
}
