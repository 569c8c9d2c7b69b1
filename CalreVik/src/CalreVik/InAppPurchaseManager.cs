/*
 * InAppPurchaseManager is a StoreKit products-request delegate that owns a nested payment
 * observer. StoreKit calls ReceivedResponse when an SKProductsRequest finishes, and calls the
 * observer's UpdatedTransactions with transactions whose state changed; the observer keeps a
 * reference back to its manager. Public methods cover requesting products, loading the store,
 * buying a PurchasableItem, and recording, providing, finishing, completing, restoring and failing
 * a transaction. Static strings hold notification names and five product ids, and one static
 * LoadingView and one static PurchaseSuccesfull event are shared by every instance.
 */
namespace CalreVik
{
    using System;
    using MonoTouch.Foundation;
    using MonoTouch.StoreKit;
    using MonoTouch.UIKit;

    /*
     * Main class that manage store operations
     * like request all product
     * purchase product
     * notificate observers
     */

    public class InAppPurchaseManager : SKProductsRequestDelegate
        {
		#region Public Fields

		/// <summary>
		/// Tells us if we recovered from a purchase failure.
		/// </summary>
		public static string InAppPurchaseManagerTransactionFailedNotification = null;

		/// <summary>
		/// Notifies that a purchase has been completed.
		/// </summary>
		public static string InAppPurchaseManagerTransactionSucceededNotification;

		/// <summary>
		/// The products fetched notification.
		/// </summary>
		public static string InAppPurchaseManagerProductsFetchedNotification;

		/// <summary>
		/// The five credits product id.
		/// </summary>
		public static string FiveCreditsProductId;

		/// <summary>
		/// The four credits product id.
		/// </summary>
		public static string FourthCreditsProductId;

		/// <summary>
		/// The three credits product id.
		/// </summary>
		public static string ThreeCreditsProductId;
	
		/// <summary>
		/// The two credits product id.
		/// </summary>
		public static string TwoCreditsProductId;

		/// <summary>
		/// The one credit product id.
		/// </summary>
		public static string OneCreditProductId;

		/// <summary>
		/// The loading.
		/// </summary>
		public static LoadingView loading;
		#endregion
		
		#region Instance Fields
		/// <summary>
		/// Per-instance state: the item being bought, the products request and the observer; only
		/// the success handler field below is static, so all managers share it.
		/// </summary>
		private PurchasableItem myPurchase;
		private SKProductsRequest productsRequest;
		/// <summary>
		/// An observer receives UpdatedTransactions only after it is added to
		/// SKPaymentQueue.DefaultQueue with AddTransactionObserver.
		/// </summary>
		private MySKPaymentObserver theObserver;
		private static PurchaseSuccesfullHandler purchaseSuccesfull;
		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CalreVik.InAppPurchaseManager"/> class.
		/// </summary>
		public InAppPurchaseManager()
		{
			theObserver = new MySKPaymentObserver(this);
			SKPaymentQueue.DefaultQueue.AddTransactionObserver(theObserver);
        }

		#endregion

		#region Events

		/// <summary>
		/// Occurs when purchase succesfull.
		/// </summary>
		public static event PurchaseSuccesfullHandler PurchaseSuccesfull
		{
			// Explicit accessors again, so raising PurchaseSuccesfull has to go through the static
			// purchaseSuccesfull field of the same type.
			add
                {
                    purchaseSuccesfull += value;
                }

            remove
                {
                    purchaseSuccesfull -= value;
                }
        }

		/// <summary>
		/// Occurs when a purchase ends, with the product id and whether it was paid.
		/// </summary>
		public event Action<string, bool> ItemFinished;


		#endregion
		#region Public Methods

		/// <summary>
		/// Requests the product data from App Store.
		/// </summary>
		public void requestProductData()
		{
			productsRequest = new SKProductsRequest(new NSSet(OneCreditProductId, TwoCreditsProductId, ThreeCreditsProductId, FourthCreditsProductId, FiveCreditsProductId));
			productsRequest.Delegate = this;
			productsRequest.Start();
		}


        /// <summary>
        /// Handles the received response event.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <param name="response">Response.</param>
        public override void ReceivedResponse(SKProductsRequest request, SKProductsResponse response)
		{
			NSNotificationCenter.DefaultCenter.PostNotificationName(InAppPurchaseManagerProductsFetchedNotification, this);
		}

		/// <summary>
		/// Loads InAppPurchaseManager.
		/// </summary>
		public void LoadStore()
		{
			requestProductData();
		}

		/// <summary>
		/// Purchases current item.
		/// </summary>
		/// <param name="productId">Id of the product we want to buy.</param>
		/// <param name="showLoading">If set to <c>true</c> show loading.</param>
		public void PurchaseProduct(string productId, bool showLoading = false)
		{
			myPurchase = new PurchasableItem();
			myPurchase.PurchasableItemId = productId;
			SKPaymentQueue.DefaultQueue.AddPayment(SKPayment.PaymentWithProduct(productId));
		}

		/// <summary>
		/// Records the transaction.
		/// </summary>
		/// <param name="transaction">Transaction.</param>
		public void recordTransaction(SKPaymentTransaction transaction)
		{
			UserSettings.TemporaryId = transaction.Payment.ProductIdentifier;
			UserSettings.TemporaryReceipment = transaction.TransactionIdentifier;
			UserSettings.TemporaryAmount = transaction.Payment.Quantity.ToString();
			UserSettings.ContentNotProvided = true;
			UserSettings.Save();
		}

		/// <summary>
		/// Provides the content.
		/// </summary>
		/// <param name="transaction">Transaction.</param>
		public void provideContent(SKPaymentTransaction transaction)
		{
			HttpRequestSender.ProvidePurchase(false);
		}

		/// <summary>
		/// Finishs the transaction.
		/// </summary>
		/// <param name="transaction">Transaction.</param>
		/// <param name="wasSuccessful">If set to <c>true</c> was successful.</param>
		public void finishTransaction(SKPaymentTransaction transaction, bool wasSuccessful)
		{
			SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
			NSNotificationCenter.DefaultCenter.PostNotificationName(wasSuccessful ? InAppPurchaseManagerTransactionSucceededNotification : InAppPurchaseManagerTransactionFailedNotification, this);
			if (wasSuccessful && purchaseSuccesfull != null)
				purchaseSuccesfull();
			if (ItemFinished != null)
				ItemFinished(transaction.Payment.ProductIdentifier, wasSuccessful);
		}

		/// <summary>
		/// Completes the transaction.
		/// </summary>
		/// <param name="transaction">Transaction.</param>
		public void completeTransaction(SKPaymentTransaction transaction)
		{
			recordTransaction(transaction);
			provideContent(transaction);
			finishTransaction(transaction, true);
		}


		/// <summary>
		/// Restores the transaction.
		/// </summary>
		/// <param name="transaction">Transaction.</param>
		public void restoreTransaction(SKPaymentTransaction transaction)
		{
			recordTransaction(transaction.OriginalTransaction ?? transaction);
			provideContent(transaction);
			finishTransaction(transaction, true);
		}


		/// <summary>
		/// Faileds the transaction.
		/// </summary>
		/// <param name="transaction">Transaction.</param>
		public void failedTransaction(SKPaymentTransaction transaction)
		{
			finishTransaction(transaction, false);
			if (Settings.BalansProvideFailed != null)
				Settings.BalansProvideFailed();
		}
        #endregion

		/// <summary>
		/// Derives from SKPaymentTransactionObserver; StoreKit hands it transactions in batches as
		/// their state moves through purchasing, purchased, failed or restored.
		/// </summary>
		private class MySKPaymentObserver : SKPaymentTransactionObserver
		{
			private InAppPurchaseManager theManager;
			/// <summary>
			/// Receives the manager it belongs to; the theManager field has the matching type to
			/// hold it.
			/// </summary>
			public MySKPaymentObserver(InAppPurchaseManager manager)			{
				theManager = manager;
            }


			/// <summary>
			/// StoreKit keeps delivering a transaction, also on later launches, until
			/// SKPaymentQueue.FinishTransaction is called for it, so any path here that does not
			/// end in a finish call leaves that transaction queued.
			/// </summary>
			public override void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
			{
				foreach (SKPaymentTransaction transaction in transactions)
				{
					switch (transaction.TransactionState)
					{
					case SKPaymentTransactionState.Purchased:
						theManager.completeTransaction(transaction);
						break;
					case SKPaymentTransactionState.Failed:
						theManager.failedTransaction(transaction);
						break;
					case SKPaymentTransactionState.Restored:
						theManager.restoreTransaction(transaction);
						break;
					}
				}
			}
		}
	}
}
