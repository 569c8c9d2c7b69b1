// Stand-in for the iOS host: MonoTouch.MessageUI (composers shown on the screen, finished by the
// console's send/cancel), MonoTouch.AddressBook (contacts read from the file named by
// CALREVIK_CONTACTS, a line each: First;Last;phone1,phone2) and MonoTouch.StoreKit (a products
// request answers with the ids it was asked for; every payment ends Failed, as for a user who does
// not pay). Not the real platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace MonoTouch.MessageUI
{
	public enum MessageComposeResult { Cancelled, Sent, Failed }
	public enum MFMailComposeResult { Cancelled, Saved, Sent, Failed }

	public class MFMessageComposeResultEventArgs : EventArgs
	{
		public MFMessageComposeResultEventArgs (MFMessageComposeViewController controller, MessageComposeResult result) { Controller = controller; Result = result; }
		public MFMessageComposeViewController Controller { get; private set; }
		public MessageComposeResult Result { get; private set; }
	}

	public class MFComposeResultEventArgs : EventArgs
	{
		public MFComposeResultEventArgs (MFMailComposeViewController controller, MFMailComposeResult result, NSError error) { Controller = controller; Result = result; Error = error; }
		public MFMailComposeViewController Controller { get; private set; }
		public MFMailComposeResult Result { get; private set; }
		public NSError Error { get; private set; }
	}

	public class MFMessageComposeViewControllerDelegate : NSObject
	{
		public virtual void Finished (MFMessageComposeViewController controller, MessageComposeResult result) {}
	}

	public class MFMailComposeViewControllerDelegate : NSObject
	{
		public virtual void Finished (MFMailComposeViewController controller, MFMailComposeResult result, NSError error) {}
	}

	public interface IComposer
	{
		string Describe ();
		void Finish (bool send);
	}

	public class MFMessageComposeViewController : UIViewController, IComposer
	{
		/// <summary>
		/// Always true here, while the real property is false on a device that cannot send texts,
		/// such as the simulator.
		/// </summary>
		public static bool CanSendText { get { return true; } }
		public string[] Recipients { get; set; }
		public string Body { get; set; }
		public MFMessageComposeViewControllerDelegate MessageComposeDelegate { get; set; }
		public event EventHandler<MFMessageComposeResultEventArgs> Finished;
		public bool IsModal { get { return PresentingViewController != null; } }

		public string Describe () { return "SMS to " + string.Join (", ", Recipients ?? new string [0]) + ": " + Body; }

		public void Finish (bool send)
		{
			var result = send ? MessageComposeResult.Sent : MessageComposeResult.Cancelled;
			if (MessageComposeDelegate != null)
				MessageComposeDelegate.Finished (this, result);
			if (Finished != null)
				Finished (this, new MFMessageComposeResultEventArgs (this, result));
		}
	}

	public class MFMailComposeViewController : UIViewController, IComposer
	{
		string[] to = new string [0];
		string subject, body;
		/// <summary>
		/// Always true here, while the real property is false when no mail account is set up.
		/// </summary>
		public static bool CanSendMail { get { return true; } }
		public MFMailComposeViewControllerDelegate MailComposeDelegate { get; set; }
		public event EventHandler<MFComposeResultEventArgs> Finished;
		public void SetToRecipients (string[] recipients) { to = recipients; }
		public void SetSubject (string s) { subject = s; }
		/// <summary>
		/// The isHtml flag is dropped, so Describe shows an HTML body as raw markup.
		/// </summary>
		public void SetMessageBody (string b, bool isHtml) { body = b; }

		public string Describe () { return "mail to " + string.Join (", ", to) + ": " + subject + " " + body; }

		public void Finish (bool send)
		{
			var result = send ? MFMailComposeResult.Sent : MFMailComposeResult.Cancelled;
			if (MailComposeDelegate != null)
				MailComposeDelegate.Finished (this, result, null);
			if (Finished != null)
				Finished (this, new MFComposeResultEventArgs (this, result, null));
		}
	}
}

namespace MonoTouch.AddressBook
{
	public class ABMultiValueEntry<T>
	{
		public ABMultiValueEntry (T value) { Value = value; }
		public T Value { get; private set; }
	}

	public class ABMultiValue<T> : IEnumerable<ABMultiValueEntry<T>>
	{
		readonly List<ABMultiValueEntry<T>> entries;
		public ABMultiValue (IEnumerable<T> values) { entries = values.Select (v => new ABMultiValueEntry<T> (v)).ToList (); }
		public int Count { get { return entries.Count; } }
		public ABMultiValueEntry<T> this [int index] { get { return entries [index]; } }
		public IEnumerator<ABMultiValueEntry<T>> GetEnumerator () { return entries.GetEnumerator (); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () { return GetEnumerator (); }
	}

	public class ABPerson : NSObject
	{
		internal string[] phones;
		public int Id { get; internal set; }
		public string FirstName { get; internal set; }
		public string LastName { get; internal set; }
		public ABMultiValue<string> GetPhones () { return new ABMultiValue<string> (phones); }
	}

	public class ABAddressBook : NSObject
	{
		public ABPerson[] GetPeople ()
		{
			var file = Environment.GetEnvironmentVariable ("CALREVIK_CONTACTS");
			if (string.IsNullOrEmpty (file) || !File.Exists (file))
				return new ABPerson [0];
			var people = new List<ABPerson> ();
			foreach (var line in File.ReadAllLines (file)) {
				var parts = line.Split (';');
				if (parts.Length < 3)
					continue;
				people.Add (new ABPerson {
					Id = people.Count + 1, FirstName = parts [0].Trim (), LastName = parts [1].Trim (),
					phones = parts [2].Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select (p => p.Trim ()).ToArray ()
				});
			}
			return people.ToArray ();
		}
	}
}

namespace MonoTouch.StoreKit
{
	public enum SKPaymentTransactionState { Purchasing, Purchased, Failed, Restored }

	public class SKProduct : NSObject
	{
		public SKProduct (string id) { ProductIdentifier = id; }
		public string ProductIdentifier { get; private set; }
	}

	public class SKProductsResponse : NSObject
	{
		public SKProduct[] Products { get; internal set; }
		public string[] InvalidProducts { get; internal set; } = new string [0];
	}

	public class SKProductsRequestDelegate : NSObject
	{
		public virtual void ReceivedResponse (SKProductsRequest request, SKProductsResponse response) {}
	}

	public class SKProductsRequest : NSObject
	{
		readonly string[] ids;
		public SKProductsRequest (NSSet productIdentifiers) { ids = productIdentifiers.Items.Select (o => o.ToString ()).ToArray (); }
		public SKProductsRequestDelegate Delegate { get; set; }
		/// <summary>Answers with the ids it was asked for.</summary>
		public void Start ()
		{
			// The delegate hears within Start itself and InvalidProducts stays empty, whereas
			// StoreKit answers later and lists ids the store does not know as invalid.
			if (Delegate != null)
				Delegate.ReceivedResponse (this, new SKProductsResponse { Products = ids.Select (i => new SKProduct (i)).ToArray () });
		}
	}

	public class SKPayment : NSObject
	{
		public string ProductIdentifier { get; private set; }
		public int Quantity { get; private set; } = 1;
		public static SKPayment PaymentWithProduct (string productIdentifier) { return new SKPayment { ProductIdentifier = productIdentifier }; }
	}

	public class SKPaymentTransaction : NSObject
	{
		public SKPaymentTransaction (SKPayment payment, SKPaymentTransactionState state) { Payment = payment; TransactionState = state; }
		public SKPayment Payment { get; private set; }
		public SKPaymentTransactionState TransactionState { get; private set; }
		public NSError Error { get; set; }
		public SKPaymentTransaction OriginalTransaction { get; set; }
		public string TransactionIdentifier { get; set; } = Guid.NewGuid ().ToString ("N");
	}

	public class SKPaymentTransactionObserver : NSObject
	{
		public virtual void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction[] transactions) {}
	}

	public class SKPaymentQueue : NSObject
	{
		public static readonly SKPaymentQueue DefaultQueue = new SKPaymentQueue ();
		readonly List<SKPaymentTransactionObserver> observers = new List<SKPaymentTransactionObserver> ();

		public static bool CanMakePayments { get { return true; } }
		public void AddTransactionObserver (SKPaymentTransactionObserver observer) { observers.Add (observer); }
		public void RemoveTransactionObserver (SKPaymentTransactionObserver observer) { observers.Remove (observer); }

		/// <summary>The user does not pay: a second later (the store's sheet) the payment ends Failed.</summary>
		public void AddPayment (SKPayment payment)
		{
			// Observers hear only the final Failed state, whereas StoreKit first reports the
			// transaction as Purchasing.
			var t = new SKPaymentTransaction (payment, SKPaymentTransactionState.Failed) { Error = new NSError () };
			NSTimer.CreateScheduledTimer (1, () => {
				foreach (var o in observers.ToList ())
					o.UpdatedTransactions (this, new[] { t });
			});
		}

		/// <summary>
		/// Both do nothing here: no transaction is kept to finish, and no Restored transaction ever
		/// reaches an observer, unlike StoreKit.
		/// </summary>
		public void FinishTransaction (SKPaymentTransaction transaction) {}
		public void RestoreCompletedTransactions () {}
	}
}
