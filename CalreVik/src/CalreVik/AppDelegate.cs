/*
 * Holds app-wide static helpers that are reached through the shared application delegate: a single
 * loading overlay, a purchase manager and a modal shop built from the balance products in
 * Settings.CurrentPurchases. A product tap goes through PurchaseProduct to the purchase manager,
 * and when loading is requested the overlay is hidden once the manager raises ItemFinished.
 * Settings.isInPurchaseProcess is set while the shop is shown and cleared by the purchase result
 * handlers, which also hide the overlay. The static UI methods read the tab bar controller from
 * the delegate instance, so that field must already be set when they run.
 */
using System;
using System.Linq;
using MonoTouch;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.Dialog;
using MonoTouch.Twitter;
using Calvalin.Common;

namespace CalreVik
{
	[Register("AppDelegate")]
	public class AppDelegate : UIApplicationDelegate
	{
		private UIWindow window;
		private UINavigationController smsNavController;
		private AdressBookViewController adressBookVC;
		private SmsActivationController smsActivationVC;
		private UIAlertView countryChangedAV;
		
		private UITabBarController tab;
		/// <summary>
		/// Only one loading view exists at a time: ShowLoading creates it when this is null, and
		/// HideLoading hides it and sets it back to null.
		/// </summary>
		static LoadingView loading = null;
		private static InAppPurchaseManager purchaseManager;
		/// <summary>
		/// Built on the first ShowNotEnoughMoney call and kept afterwards; later calls present it
		/// again.
		/// </summary>
		private static NotEnoughMoneyDialog notEnoughMoney;
		
		public static event  ShowShopHandler ShowShop;
		
		public AppDelegate ()
		{
		}
		
		// The window with a tab bar: dial pad, contacts, journal, settings and activation, each in
		// its own navigation controller.
		public override bool FinishedLaunching (UIApplication app, NSDictionary options)
		{
			ErrorHandler.Init ("CalreVik", "1.0", new IosDeviceInfo (), new IosLog (), new IosDeviceStorage (),
				Environment.GetEnvironmentVariable ("CALREVIK_SERVER") ?? "http://localhost:5080/");
			purchaseManager = new InAppPurchaseManager ();
			
			window = new UIWindow (UIScreen.MainScreen.Bounds);
			tab = new UITabBarController ();
			adressBookVC = new AdressBookViewController ();
			smsActivationVC = new SmsActivationController (tab);
			smsNavController = new UINavigationController (smsActivationVC);
			tab.ViewControllers = new UIViewController[] {
				new UINavigationController (new DialPadViewController ()),
				new UINavigationController (adressBookVC),
				new UINavigationController (new JournalViewController ()),
				new UINavigationController (new Settings ()),
				smsNavController,
			};
			
			window.RootViewController = tab;
			window.MakeKeyAndVisible ();
			return true;
		}
		
		public override void OnResignActivation (UIApplication application)
		{
			// Invoked when the application is about to move from active to inactive state.
			// This can occur for certain types of temporary interruptions (such as an incoming phone call or SMS message) 
			// or when the user quits the application and it begins the transition to the background state.
			// Games should use this method to pause the game.
		}

		public override void WillEnterForeground (UIApplication application)
		{			
			adressBookVC.EnteredForeground ();

		}

		public override void DidEnterBackground (UIApplication application)
		{
			// Use this method to release shared resources, save user data, invalidate timers and store the application state.
			// If your application supports background exection this method is called instead of WillTerminate when the user quits.
		}
		
		/// <summary>
		/// Sets the purchase result handlers and forwards the product's PurchasableItemId to the
		/// purchase manager; with showLoading true it first shows the loading overlay and
		/// subscribes a handler that hides it, and removes itself, when the manager raises ItemFinished.
		/// </summary>
		public static void PurchaseProduct(PurchasableItem item, bool showLoading = false)
		{
			Settings.BalansProvideSuccessed = OnUserDidSuccesfullyPurchase;
			Settings.BalansProvideFailed = OnUserDidntSuccesfullyPurchase;
			if (showLoading)
			{
				ShowLoading();
				Action<string, bool> hide = null;
				hide = (arg1, arg2) => {
					purchaseManager.ItemFinished -= hide;
					AppDelegate.HideLoading();
				};	
				purchaseManager.ItemFinished += hide;
			}
			purchaseManager.PurchaseProduct(item.PurchasableItemId);
		}
		
		/// <summary>
		/// Builds the shop only from products nested under items whose PurchasableItemId equals
		/// PurchasableItem.BalanceID; other items are skipped. The builder runs at once when
		/// Settings.Purchase returns true, and the same builder is also passed to that call as a
		/// callback.
		/// </summary>
		public static void ProvidePurchase(bool silent = true)
		{
			var tab = ((AppDelegate)UIApplication.SharedApplication.Delegate).tab;
			System.Action<object> OptionsWithPurchases = (state) =>
			{
				DialogViewController shopDia = new DialogViewController(UITableViewStyle.Grouped, null);
				shopDia.Autorotate = true;
				RootElement root = new RootElement("Магазин");
				root.Add(new Section());
				foreach (var item in Settings.CurrentPurchases)
				{
					if (item.PurchasableItemId == PurchasableItem.BalanceID)
					{
						foreach (var subitem in item.Products)
						{
							root[0].Add(new StringElement(subitem.ItemName, () => {
								PurchaseProduct(subitem, true);
							}));
						}

					}
				}
				
				shopDia.Root = root;
				// The shop is pushed onto the selected tab's navigation stack, which must be a
				// UINavigationController or the cast throws, while an empty, hidden navigation
				// controller is presented modally over the tab bar; Cancel dismisses that modal
				// from the tab bar controller.
				UIViewController expander = new UIViewController();
				var modalNav = new UINavigationController(expander);									
				Settings.isInPurchaseProcess = true;
				modalNav.SetNavigationBarHidden(true, false);
				modalNav.View.Hidden = true;
				shopDia.NavigationItem.SetRightBarButtonItem( new UIBarButtonItem(UIBarButtonSystemItem.Cancel, (obj, ev) => {
					tab.DismissModalViewControllerAnimated(true);
				}), false);
				((UINavigationController)tab.SelectedViewController).PushViewController(shopDia, false);
				tab.PresentModalViewController(modalNav, false);
			};

			if (Settings.Purchase(1, () => OptionsWithPurchases(null)))
			{
				OptionsWithPurchases(null);
			}
		}
		
		public static void ShowNotEnoughMoney()
		{
			if (notEnoughMoney == null)
			{
				var tab = ((AppDelegate)UIApplication.SharedApplication.Delegate).tab;
				notEnoughMoney = new NotEnoughMoneyDialog();
				notEnoughMoney.AddButton("доИтторить");
				notEnoughMoney.AddButton("К оплате");
				notEnoughMoney.AddButton("Отмена");
				
				var dv = notEnoughMoney.dvc;
				notEnoughMoney.Title = "Недостаточно монет";
				var root = new RootElement("Недостаточно монет");
				var section = new Section();
				section.Add(new StringElement("У вас недостаточно монет на счету для завершения этого звонка. Вы можете доИтторить счет, пополнить, купить новые монеты или вернуться домой."));
				root.Add(section);
				
				dv.Root = root;
				
				tab.PresentModalViewController(dv, true);
			}
			else
				notEnoughMoney.Show();
		}
		
		/// <summary>
		/// The title is used only when no overlay exists; a call while one is showing does nothing,
		/// so the first caller's title stays.
		/// </summary>
		public static void ShowLoading(string title = "Подождите, идет соединение")
		{
			if (loading == null)
			{
				loading = new LoadingView(title);
				loading.SetStopWatch();
			}
		}
		
		public static void HideLoading()
		{
			if (loading != null)
			{
				loading.Hide();
				loading = null;
			}
		}
		
		/// <summary>
		/// Copying the event to a local first means a handler removed between the null check and
		/// the call cannot cause a NullReferenceException.
		/// </summary>
		private static void RaiseShowShopEvent()
		{
			var handler = ShowShop;
			if (handler != null)
				handler();
		}
		
		/// <summary>
		/// Resets Settings.BalansProvideSuccessed to null, hides any overlay and ends the
		/// purchase-in-progress state that ProvidePurchase sets.
		/// </summary>
		private static void OnUserDidSuccesfullyPurchase(bool state)
		{
			Settings.BalansProvideSuccessed = null;
				HideLoading();
				Settings.isInPurchaseProcess = false;
		}
       /// <summary>
       /// Failure counterpart: resets Settings.BalansProvideFailed and leaves the UI as a success
       /// would, with no overlay and isInPurchaseProcess false.
       /// </summary>
       private static void OnUserDidntSuccesfullyPurchase()
		{
			Settings.BalansProvideFailed = null;
			
				HideLoading();
				Settings.isInPurchaseProcess = false;
		}

		private void HandleCountryChangedClicked (object sender, UIButtonEventArgs e)
		{
			if (countryChangedAV.ButtonTitle(e.ButtonIndex) == "OK")
			{
				Settings.currentCountry = countryChangedAV.ButtonTitle(e.ButtonIndex);	
			}
		}
	}
}
