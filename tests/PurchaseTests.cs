/*
 * Tests the shop tab and InAppPurchaseManager. The product list arrives from the server, an unpaid
 * purchase ends without changing the balance, and a paid transaction is credited by the service.
 */
using MonoTouch.StoreKit;
using Xunit;

namespace CalreVik.Tests
{
	// The shop and the in-app purchase.
	public class PurchaseTests
	{
		[Fact]
		public void TheShopListsTheProductsAndAnUnpaidProductEndsThePurchase()
		{
			UserSettings.Login = "shopper-1";
			// Emptying the list first lets the wait see the freshly loaded products.
			Settings.CurrentPurchases.Clear();
			App.Do("tab 3", "tap Купить монеты");
			App.Until(() => Settings.CurrentPurchases.Count > 0);
			Assert.Contains("row 1: 300 монет | 249 руб", App.Do("screen"));
			App.Do("back");

			// ProvidePurchase sets isInPurchaseProcess, so tapping a product shows the waiting
			// alert until the wait below ends the purchase.
			AppDelegate.ProvidePurchase();
			Assert.True(Settings.isInPurchaseProcess);
			Assert.Contains("alert \"Подождите, идет соединение\"", App.Do("tap 100 монет"));

			string ended = App.Do("wait 1");
			Assert.DoesNotContain("Подождите", ended);
			Assert.False(Settings.isInPurchaseProcess);
			Assert.Equal(30, TestServer.Service.Balance("shopper-1"));
			App.Do("tap Cancel", "back");
		}

		[Fact]
		public void APaidTransactionHasTheServiceCreditTheBalance()
		{
			var launched = App.Tab;
			UserSettings.Login = "buyer-1";
			var paid = new SKPaymentTransaction(SKPayment.PaymentWithProduct("credits_300"), SKPaymentTransactionState.Purchased);

			new InAppPurchaseManager().completeTransaction(paid);
			// ContentNotProvided clears once the service has credited the purchase.
			App.Until(() => !UserSettings.ContentNotProvided);

			Assert.Equal(330, TestServer.Service.Balance("buyer-1"));
			Assert.False(UserSettings.ContentNotProvided);
		}
	}
}
